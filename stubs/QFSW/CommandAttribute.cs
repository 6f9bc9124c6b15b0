// Stand-in for QFSW.QC (Quantum Console, in-game developer console): marks a static method as a
// console command, named by the method or by the given alias.
using System;

namespace QFSW.QC
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public class CommandAttribute : Attribute
    {
        public CommandAttribute()
        {
        }

        public CommandAttribute(string alias)
        {
            Alias = alias;
        }

        public string Alias { get; }
    }
}
