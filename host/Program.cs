using System;

namespace Host
{
    // The start of the program: it does the engine's part (see README.md).
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("The engine stand-in is not in the build yet.");
            return 0;
        }
    }
}
