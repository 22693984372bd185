namespace GNUScientificLibrary
{
    using System;
    using System.Globalization;
    using System.Runtime.InteropServices;
    using SMath.Manager;
    using SMath.Math;
    using SMath.Math.Numeric;

    /// <summary>
    /// The routine the five solvers share: solves the system with GSL's odeiv2 driver and one step
    /// type, from x1 to x2 in intvls equal intervals.
    /// </summary>
    public static class Odeiv2
    {
        private const string Gsl = "gsl";

        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate int Function(double t, IntPtr y, IntPtr dydt, IntPtr parameters);

        /// <summary>
        /// Kept in a static field, so it stays alive while GSL holds its pointer.
        /// </summary>
        private static readonly Function function = SolveContext.Function;

        [DllImport(Gsl)]
        private static extern IntPtr gsl_set_error_handler_off();

        [DllImport(Gsl)]
        private static extern IntPtr gsl_odeiv2_driver_alloc_y_new(IntPtr system, IntPtr stepType, double hstart, double epsabs, double epsrel);

        [DllImport(Gsl)]
        private static extern int gsl_odeiv2_driver_apply(IntPtr driver, ref double t, double t1, double[] y);

        [DllImport(Gsl)]
        private static extern void gsl_odeiv2_driver_free(IntPtr driver);

        /// <summary>
        /// Returns one matrix term of intvls + 1 rows [x, y1 ... yn], the first row x1 and init.
        /// </summary>
        public static bool Solve(string stepType, Term[][] args, ref Store store, ref Term[] result)
        {
            double[,] init = Computation.NumericCalculation(args[0], store).Matrix;
            double x1 = Computation.NumericCalculation(args[1], store).Value;
            double x2 = Computation.NumericCalculation(args[2], store).Value;
            int intvls = (int)Computation.NumericCalculation(args[3], store).Value;
            int n = init.GetLength(0);

            // D's argument is the call D(t, y): its first two terms name the variable and the vector.
            SolveContext.Init(args[4][0], args[4][1], args[4], ref store);
            SolveContext.error = null;
            gsl_set_error_handler_off();

            // The step types are exported data: pointers to GSL's step type structures.
            IntPtr step = Marshal.ReadIntPtr(NativeLibrary.GetExport(NativeLibrary.Load(Gsl, typeof(Odeiv2).Assembly, null), stepType));
            // gsl_odeiv2_system: function, jacobian, dimension, params; params carries the dimension too.
            IntPtr system = Marshal.AllocHGlobal(4 * IntPtr.Size);
            Marshal.WriteIntPtr(system, 0, Marshal.GetFunctionPointerForDelegate(function));
            Marshal.WriteIntPtr(system, IntPtr.Size, IntPtr.Zero);
            Marshal.WriteIntPtr(system, 2 * IntPtr.Size, (IntPtr)n);
            Marshal.WriteIntPtr(system, 3 * IntPtr.Size, (IntPtr)n);
            IntPtr driver = gsl_odeiv2_driver_alloc_y_new(system, step, (x2 - x1) / intvls, 1e-6, 0);

            double[,] rows = new double[intvls + 1, n + 1];
            double[] y = new double[n];
            for (int i = 0; i < n; i++)
                y[i] = init[i, 0];
            double x = x1;
            int status = 0;
            try
            {
                for (int k = 0; k <= intvls && status == 0; k++)
                {
                    if (k > 0)
                        status = gsl_odeiv2_driver_apply(driver, ref x, x1 + k * (x2 - x1) / intvls, y);
                    rows[k, 0] = x;
                    for (int i = 0; i < n; i++)
                        rows[k, i + 1] = y[i];
                }
            }
            finally
            {
                gsl_odeiv2_driver_free(driver);
                Marshal.FreeHGlobal(system);
            }
            if (status != 0)
                throw SolveContext.error ?? new Exception("GSL status " + status);

            // Laid out as mat reads it: the elements row by row, the row count, the column count.
            result = new Term[rows.Length + 3];
            int j = 0;
            foreach (double element in rows)
                result[j++] = new Term(element.ToString("R", CultureInfo.InvariantCulture), TermType.Operand, 0);
            result[j++] = new Term((intvls + 1).ToString(CultureInfo.InvariantCulture), TermType.Operand, 0);
            result[j++] = new Term((n + 1).ToString(CultureInfo.InvariantCulture), TermType.Operand, 0);
            result[j] = new Term("mat", TermType.Function, rows.Length + 2);
            return true;
        }
    }
}
