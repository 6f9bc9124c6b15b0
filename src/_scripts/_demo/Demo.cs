namespace _scripts._demo
{
    /// <summary>
    /// Whether this build is the demo. Fixed when the program is built: the full game unless the
    /// build defines DEMO.
    /// </summary>
    public static class Demo
    {
#if DEMO
        public const bool IsDemo = true;
#else
        public const bool IsDemo = false;
#endif
    }
}
