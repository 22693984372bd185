namespace GNUScientificLibrary
{
    using System;
    using System.Runtime.InteropServices;
    using SMath.Manager;
    using SMath.Math;
    using SMath.Math.Numeric;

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

        /// <summary>
        /// An exception from the last call of Function, kept so that it does not cross the native
        /// driver.
        /// </summary>
        public static Exception error;

        /// <summary>
        /// GSL's right-hand side: binds t to the time and y to the current vector in the store,
        /// evaluates the system there and writes the resulting vector into dydt.
        /// </summary>
        public static int Function(double time, IntPtr y, IntPtr dydt, IntPtr dimension)
        {
            try
            {
                double[] vector = new double[(int)dimension];
                Marshal.Copy(y, vector, 0, vector.Length);
                double[,] column = new double[vector.Length, 1];
                for (int i = 0; i < vector.Length; i++)
                    column[i, 0] = vector[i];
                SolveContext.store.AddDefinition(SolveContext.t.Text, new TNumber(time));
                SolveContext.store.AddDefinition(SolveContext.y.Text, new TNumber(column));
                double[,] result = Computation.NumericCalculation(SolveContext.system, SolveContext.store).Matrix;
                for (int i = 0; i < vector.Length; i++)
                    vector[i] = result[i, 0];
                Marshal.Copy(vector, 0, dydt, vector.Length);
                return 0;
            }
            catch (Exception ex)
            {
                SolveContext.error = ex;
                // GSL_EBADFUNC: the driver stops and returns this status.
                return 9;
            }
        }
    }
}
