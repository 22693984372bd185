/*
 * Registers the five-argument host function gslrk4, which calls Odeiv2.Solve with
 * "gsl_odeiv2_step_rk4" as the stepper. The layout matches gslrk2: the static Arguments array
 * drives how many instances Manager creates, and each instance's Info is the term that evaluation
 * calls are matched against. Only the name, the description and the stepper string differ.
 */
namespace GNUScientificLibrary
{
    using SMath.Manager;
    using SMath.Math;
    using SMath.Math.Numeric;
    using System;

    public partial class gslrk4 : IFunction, IDisposable
    {
        private Term info;
        public static int[] Arguments;

        public gslrk4(int childCount)
        {
            // The term name has to match what users type, because Manager compares incoming terms
            // with this Info.
            this.info = new Term("gslrk4", TermType.Function, childCount);
        }

        public virtual TermInfo GetTermInfo(string lang)
        {
            ArgumentInfo[] argInfo;
            // The two string pieces are joined into the single description the host shows for this
            // function.
            string description = "(init, x1, x2, intvls, D) Explicit 4th " +
                "order (classical) Runge-Kutta. Error estimation is carried out by the step doubling method.";
            argInfo = new ArgumentInfo[] { new ArgumentInfo(ArgumentSections.Vector),
                                                new ArgumentInfo(ArgumentSections.ComplexNumber), 
                                                new ArgumentInfo(ArgumentSections.ComplexNumber), 
                                                new ArgumentInfo(ArgumentSections.ComplexNumber), 
                                                new ArgumentInfo(ArgumentSections.Expression) };
            return new TermInfo(this.info.Text, this.info.Type, description, FunctionSections.Unknown, true, argInfo);
        }

        public virtual bool NumericEvaluation(Term value, TNumber[] args, ref TNumber result)
        {
            // Reports success but leaves result as it was, so numeric use gives no solved value.
            return true;
        }

        public virtual bool ExpressionEvaluation(Term value, Term[][] args, ref Store store, ref Term[] result)
        {
            // The stepper name is the only thing that sets this solver apart from gslrk2's call.
            return Odeiv2.Solve("gsl_odeiv2_step_rk4", args, ref store, ref result);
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
        static gslrk4()
        {
            // With exactly one entry, 5, Manager builds one instance, and a call is matched only
            // when it has five arguments.
            Arguments = new int[] { 5 };
        }
    }
}
