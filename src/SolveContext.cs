namespace GNUScientificLibrary
{
    using SMath.Manager;
    using SMath.Math;

    /// <summary>
    /// Process-wide state for the current solve. Each Init overwrites all four fields.
    /// </summary>
    public class SolveContext
    {
        public static Store store;
        public static Term[] system;
        public static Term t;
        public static Term y;

        public static void Init(Term t, Term y, Term[] system, ref Store store)
        {
            SolveContext.t = t;
            SolveContext.y = y;
            SolveContext.system = system;
            SolveContext.store = store;
        }
    }
}
