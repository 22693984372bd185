/*
 * Exposes three embedded Runge-Kutta ODE solvers of the GNU Scientific Library (GSL) as SMath
 * functions that share one shape. Each class builds a function Term from its own name and the
 * child count passed to its constructor, and describes five arguments (init, x1, x2, intvls, D)
 * through GetTermInfo. Expression evaluation hands the argument terms, the store and the result
 * array to Odeiv2.Solve, along with the name of a GSL odeiv2 step type. The step type name is the
 * only real difference between the classes.
 */
using System;

using SMath.Manager;
using SMath.Math;
using SMath.Math.Numeric;

namespace GNUScientificLibrary
{
    /// <summary>
    /// Contract shared by the solver classes: the term they register, its description,
    /// and expression and numeric evaluation.
    /// </summary>
    interface IFunction
    {
        #region Public Access

        /// <summary>
        /// Each implementation returns the Term built in its constructor, so the name, type and
        /// child count are fixed once the object exists.
        /// </summary>
        Term Info
        { get; }

        TermInfo GetTermInfo(string lang);

        /// <summary>
        /// In the implementations here, the returned bool comes straight from Odeiv2.Solve, and
        /// computed terms come back through the ref result array.
        /// </summary>
        bool ExpressionEvaluation(Term value, Term[][] args, ref Store store, ref Term[] result);

        bool NumericEvaluation(Term value, TNumber[] args, ref TNumber result);

        #endregion
    }

    #region class gslrkf45

    /// <summary> Explicit embedded Runge-Kutta-Fehlberg (4, 5).
    /// </summary>
    public partial class gslrkf45 : IFunction, IDisposable
    {
        #region Public Properties variables

        Term info;

        public Term Info
        {
            get { return info; }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Holds a single count, 5, which matches the five argument descriptors built in
        /// GetTermInfo; the local array of the same name there hides this field.
        /// </summary>
        public static int[] Arguments =
        {
            5
        };

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// childCount is stored in the Term unchecked, so it is what Info reports to the host.
        /// </summary>
        public gslrkf45(int childCount)
        {
            info = new Term("gslrkf45", TermType.Function, childCount);
        }

        #endregion

        #region Public methods

        public TermInfo GetTermInfo(string lang)
        {
            string desc = "(init, x1, x2, intvls, D) Explicit embedded Runge-Kutta-Fehlberg (4, 5) methodd.";

            // The order must follow "(init, x1, x2, intvls, D)" in desc: init is a Lookup section,
            // x1, x2 and intvls are Placeholder sections, and D is Simple.
            ArgumentInfo[] Arguments =
            {
                new ArgumentInfo(ArgumentSections.Lookup),//init value
                new ArgumentInfo(ArgumentSections.Placeholder),    //x1
                new ArgumentInfo(ArgumentSections.Placeholder), //x2
                new ArgumentInfo(ArgumentSections.Placeholder), //intvls
                new ArgumentInfo(ArgumentSections.Simple),      //D
            };

            // Reusing info.Text and info.Type keeps the described function under the same name and
            // type as the Term from the constructor; the lang argument is not used.
            return new TermInfo(info.Text, info.Type, desc, FunctionSections.None, true, Arguments);
        }

        public bool NumericEvaluation(Term value, TNumber[] args, ref TNumber result)
        {
            return true;
        }

        /// <summary>
        /// Solves the system with GSL's rkf45 step type.
        /// </summary>
        public bool ExpressionEvaluation(Term value, Term[][] args, ref Store store, ref Term[] result)
        {
            // args, store and result go to Odeiv2.Solve unchanged; only the step type name
            // "gsl_odeiv2_step_rkf45" selects the method.
            return Odeiv2.Solve("gsl_odeiv2_step_rkf45", args, ref store, ref result);
        }

        #endregion

        #region Destructor and finalization

        /// <summary>
        /// Empty hook, so disposing releases nothing here; subclasses can override it to free their
        /// own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            // Runs the virtual hook with disposing set to true, then tells the GC to skip
            // finalization for this object.
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        #endregion
    }

    #endregion

    #region class gslrkck

    /// <summary> Explicit embedded Runge-Kutta Cash-Karp (4, 5).
    /// </summary>
    public partial class gslrkck : IFunction, IDisposable
    {
        #region Public Properties variables

        Term info;

        public Term Info
        {
            get { return info; }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Same single count of 5 as the five descriptors in GetTermInfo below.
        /// </summary>
        public static int[] Arguments =
        {
            5
        };

        #endregion

        #region Constructor and destructor

        public gslrkck(int childCount)
        {
            // The text "gslrkck" is the function name that GetTermInfo reports through info.Text.
            info = new Term("gslrkck", TermType.Function, childCount);
        }

        #endregion

        #region Public methods

        public TermInfo GetTermInfo(string lang)
        {
            string desc = "(init, x1, x2, intvls, D) Explicit embedded Runge-Kutta Cash-Karp (4, 5) method.";

            ArgumentInfo[] Arguments =
            {
                new ArgumentInfo(ArgumentSections.Lookup),//init value
                new ArgumentInfo(ArgumentSections.Placeholder),    //x1
                new ArgumentInfo(ArgumentSections.Placeholder), //x2
                new ArgumentInfo(ArgumentSections.Placeholder), //intvls
                new ArgumentInfo(ArgumentSections.Simple),      //D
            };

            return new TermInfo(info.Text, info.Type, desc, FunctionSections.None, true, Arguments);
        }

        public bool NumericEvaluation(Term value, TNumber[] args, ref TNumber result)
        {
            return true;
        }

        /// <summary>
        /// Solves the system with GSL's rkck step type.
        /// </summary>
        public bool ExpressionEvaluation(Term value, Term[][] args, ref Store store, ref Term[] result)
        {
            // Same pass-through as the rkf45 class; only the step type name "gsl_odeiv2_step_rkck"
            // differs.
            return Odeiv2.Solve("gsl_odeiv2_step_rkck", args, ref store, ref result);
        }

        #endregion

        #region Destructor and finalization

        /// <summary>
        /// Empty hook, as in the other solver classes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        #endregion
    }
    #endregion

    #region class gslrk8pd

    /// <summary> Explicit embedded Runge-Kutta Prince-Dormand (8, 9).
    /// </summary>
    public partial class gslrk8pd : IFunction, IDisposable
    {
        #region Public Properties variables

        Term info;

        public Term Info
        {
            get { return info; }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Same single count of 5 as the five argument descriptors below.
        /// </summary>
        public static int[] Arguments =
        {
            5
        };

        #endregion

        #region Constructor and destructor

        public gslrk8pd(int childCount)
        {
            // The text "gslrk8pd" becomes the registered function name through info.Text.
            info = new Term("gslrk8pd", TermType.Function, childCount);
        }

        #endregion

        #region Public methods

        public TermInfo GetTermInfo(string lang)
        {
            string desc = "(init, x1, x2, intvls, D) Explicit embedded Runge-Kutta Prince-Dormand (8, 9) method.";

            // Same five descriptors in the same order as the other two classes, so all three
            // solvers take their arguments identically.
            ArgumentInfo[] Arguments =
            {
                new ArgumentInfo(ArgumentSections.Lookup),//init value
                new ArgumentInfo(ArgumentSections.Placeholder),    //x1
                new ArgumentInfo(ArgumentSections.Placeholder), //x2
                new ArgumentInfo(ArgumentSections.Placeholder), //intvls
                new ArgumentInfo(ArgumentSections.Simple),      //D
            };

            return new TermInfo(info.Text, info.Type, desc, FunctionSections.None, true, Arguments);
        }

        public bool NumericEvaluation(Term value, TNumber[] args, ref TNumber result)
        {
            return true;
        }

        /// <summary>
        /// Solves the system with GSL's rk8pd step type.
        /// </summary>
        public bool ExpressionEvaluation(Term value, Term[][] args, ref Store store, ref Term[] result)
        {
            // Passes the higher-order step type name "gsl_odeiv2_step_rk8pd" to the shared solver;
            // everything else goes through as received.
            return Odeiv2.Solve("gsl_odeiv2_step_rk8pd", args, ref store, ref result);
        }

        #endregion

        #region Destructor and finalization

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            // Same order as the other classes: the hook first, then finalization suppressed.
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        #endregion
    }

    #endregion
}
