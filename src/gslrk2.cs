/*
 * Registers the five-argument host function gslrk2, which hands the solving to Odeiv2.Solve
 * together with the stepper name "gsl_odeiv2_step_rk2". Manager reads the static Arguments array
 * to create one instance. It then matches incoming terms against that instance's Info. The numeric
 * path reports success without touching result, so the real work runs through expression
 * evaluation.
 */
namespace GNUScientificLibrary
{
    using SMath.Manager;
    using SMath.Math;
    using SMath.Math.Numeric;
    using System;

    public partial class gslrk2 : IFunction, IDisposable
    {
        private Term info;
        public static int[] Arguments;

        public gslrk2(int childCount)
        {
            // childCount is the Arguments entry that Manager passes in, so Info describes the
            // five-child form.
            this.info = new Term("gslrk2", TermType.Function, childCount);
        }

        public virtual TermInfo GetTermInfo(string lang)
        {
            ArgumentInfo[] argInfo;
            // The argument order shown to the user matches argInfo: a vector, three numbers, then
            // an expression.
            string description = "(init, x1, x2, intvls, D) Explicit embedded Runge-Kutta (2, 3) method.";
            argInfo = new ArgumentInfo[] { new ArgumentInfo(ArgumentSections.Vector),
                                                new ArgumentInfo(ArgumentSections.ComplexNumber),
                                                new ArgumentInfo(ArgumentSections.ComplexNumber), 
                                                new ArgumentInfo(ArgumentSections.ComplexNumber), 
                                                new ArgumentInfo(ArgumentSections.Expression) };
            return new TermInfo(this.info.Text, this.info.Type, description, FunctionSections.Unknown, true, argInfo);
        }

        public virtual bool NumericEvaluation(Term value, TNumber[] args, ref TNumber result)
        {
            return true;
        }

        public virtual bool ExpressionEvaluation(Term value, Term[][] args, ref Store store, ref Term[] result)
        {
            // The raw argument terms and the store go through unchanged; only the stepper name
            // differs from the sibling functions.
            return Odeiv2.Solve("gsl_odeiv2_step_rk2", args, ref store, ref result);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        public virtual Term Info
        {
            get
            {
                return this.info;
            }
        }
        static gslrk2()
        {
            // Manager reads this field by reflection; its one entry, 5, produces a single
            // instance.
            Arguments = new int[] { 5 };
        }
    }
}
