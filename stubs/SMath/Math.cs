// A plain stand-in for the SMath Studio host's API (SMath.Math): the plug-in interfaces, a
// worksheet's definitions and a numeric evaluator of term arrays, with only the members that the
// plug-in, its example and its tests call.
namespace SMath.Math
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using SMath.Manager;
    using SMath.Math.Numeric;

    public interface IPlugin : IDisposable
    {
        void Initialize();
    }

    public interface IPluginHandleEvaluation : IPlugin
    {
        TermInfo[] TermsHandled { get; }

        bool ExpressionEvaluation(Term value, Term[][] args, ref Store context, ref Term[] result);
    }

    public interface IPluginLowLevelEvaluation : IPlugin
    {
        bool NumericEvaluation(Term value, TNumber[] args, ref TNumber result);
    }

    /// <summary>A worksheet's definitions: values and user functions by name.</summary>
    public class Store
    {
        internal readonly Dictionary<string, TNumber> values = new Dictionary<string, TNumber>();
        internal readonly Dictionary<string, Func<TNumber[], TNumber>> functions = new Dictionary<string, Func<TNumber[], TNumber>>();

        public void AddDefinition(string name, TNumber value)
        {
            values[name] = value;
        }

        /// <summary>The function gets its evaluated arguments.</summary>
        public void AddDefinition(string name, Func<TNumber[], TNumber> function)
        {
            functions[name] = function;
        }
    }

    public static class Computation
    {
        /// <summary>
        /// Evaluates an expression in reverse Polish order: an operand is a number or a name defined
        /// in the store; a function takes its ChildCount arguments off the stack. mat's last two
        /// arguments are the row and column counts, the ones before them the elements row by row.
        /// </summary>
        public static TNumber NumericCalculation(Term[] expression, Store store)
        {
            Stack<TNumber> stack = new Stack<TNumber>();
            foreach (Term term in expression)
            {
                if (term.Type == TermType.Operand)
                {
                    if (double.TryParse(term.Text, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                        stack.Push(new TNumber(number));
                    else if (store.values.TryGetValue(term.Text, out TNumber value))
                        stack.Push(value);
                    else
                        throw new Exception("Not defined: " + term.Text);
                    continue;
                }
                TNumber[] args = new TNumber[term.ChildCount];
                for (int i = args.Length - 1; i >= 0; i--)
                    args[i] = stack.Pop();
                if (term.Text == "mat")
                {
                    int rows = (int)args[args.Length - 2].Value, cols = (int)args[args.Length - 1].Value;
                    double[,] matrix = new double[rows, cols];
                    for (int i = 0; i < rows * cols; i++)
                        matrix[i / cols, i % cols] = args[i].Value;
                    stack.Push(new TNumber(matrix));
                }
                else if (store.functions.TryGetValue(term.Text, out Func<TNumber[], TNumber> function))
                    stack.Push(function(args));
                else
                    throw new Exception("Not defined: " + term.Text + "(" + term.ChildCount + ")");
            }
            return stack.Pop();
        }
    }
}
