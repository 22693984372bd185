/*
 * Uses reflection to find every class in this assembly that implements IFunction and has a public
 * static Arguments array of ints, and creates one instance for each entry in that array.
 * Initialize then gathers each instance's TermInfo, in the current host language, into
 * TermsHandled. The host calls in through the explicit interface members, which forward to static
 * dispatchers. A dispatcher picks the first instance whose Info equals the incoming term and hands
 * the call to it; any failure is logged to log.txt beside the assembly and then rethrown.
 * Initialize must run first, because functions stays null until it does.
 */
namespace GNUScientificLibrary
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using System.Text;
    using SMath.Manager;
    using SMath.Math;
    using SMath.Math.Numeric;

    public class Manager : IPluginHandleEvaluation, IPluginLowLevelEvaluation
    {
        /// <summary>
        /// Both dispatchers read this list, and its order is the order of discovery, so the first
        /// instance that matches wins.
        /// </summary>
        private static List<IFunction> functions;
        public static TermInfo[] TermsHandled;

        /// <summary>
        /// Turns the assembly's CodeBase URI into a local file path.
        /// </summary>
        public static string AssemblyPath { get { return new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath; } }

        public static string LogFile { get { return Path.Combine(Path.GetDirectoryName(Manager.AssemblyPath), "log.txt"); } }

        public static void Initialize() {
            functions = new List<IFunction>();

            // This is cleared before the rebuild, so if reflection throws partway through, the
            // host sees an empty array rather than stale entries.
            Manager.TermsHandled = new TermInfo[0];
            List<TermInfo> list = new List<TermInfo>();

            foreach (Type type in Assembly.GetExecutingAssembly().GetTypes())
                if (type.IsClass && typeof(IFunction).IsAssignableFrom(type)) {
                    // Classes without this field are skipped. Reading the field runs the class's
                    // static constructor, so, for example, gslrk2's {5} yields one instance built
                    // with 5.
                    FieldInfo field = type.GetField("Arguments", BindingFlags.Static | BindingFlags.Public | BindingFlags.GetField);
                    if (field != null) {
                        int[] array = (int[])field.GetValue(null);
                        for (int i = 0; i < array.Length; i++)
                            functions.Add((IFunction)Activator.CreateInstance(type, new object[] { array[i] }));
                    }
                }

            foreach (IFunction fun in functions)
                list.Add(fun.GetTermInfo(GlobalParams.CurLang3Letter));
            Manager.TermsHandled = list.ToArray();
        }

        /// <summary>
        /// Each entry is one line, stamped with the local date and time, and is appended as UTF-8.
        /// </summary>
        public static void LogInfo(string message) {
            File.AppendAllText(
                    Manager.LogFile,
                    string.Format("{0} {1} {2}{3}", DateTime.Now.ToShortDateString(), DateTime.Now.ToLongTimeString(), message, Environment.NewLine),
                    Encoding.UTF8
                );
        }

        /// <summary>
        /// Returns false for terms that are not functions or that match nothing, so other handlers
        /// can try them.
        /// </summary>
        public static bool ExpressionEvaluation(Term value, Term[][] args, ref Store store, ref Term[] results)
        {
            if (value.Type != TermType.Function)
                return false;
            foreach (IFunction function in functions)
                if (function.Info.Equals(value))
                {
                    try
                    {
                        return function.ExpressionEvaluation(value, args, ref store, ref results);
                    }
                    catch (Exception ex)
                    {
                        // For example, a failure in the five-argument gslrk4 produces "[ERROR]
                        // [gslrk4(5)] " followed by the message.
                        string error = string.Format("[ERROR] [{0}({1})] {2}", function.Info.Text, function.Info.ChildCount, ex.Message);
                        Manager.LogInfo(error);
                        // Only the message carries over; the original exception's type and stack
                        // trace are dropped.
                        throw new Exception(error);
                    }
                }
            return false;
        }

        /// <summary>
        /// Same dispatch as ExpressionEvaluation, for the host's numeric path.
        /// </summary>
        public static bool NumericEvaluation(Term value, TNumber[] args, ref TNumber result)
        {
            if (value.Type != TermType.Function)
                return false;
            foreach (IFunction function in functions)
                if (function.Info.Equals(value))
                {
                    try
                    {
                        return function.NumericEvaluation(value, args, ref result);
                    }
                    catch (Exception ex)
                    {
                        string error = string.Format("[ERROR] [{0}({1})] {2}", function.Info.Text, function.Info.ChildCount, ex.Message);
                        Manager.LogInfo(error);
                        throw new Exception(error);
                    }
                }
            return false;
        }

        // The host calls the plug-in through these interfaces; each forwards to the static above.
        void IPlugin.Initialize()
        {
            Manager.Initialize();
        }

        TermInfo[] IPluginHandleEvaluation.TermsHandled
        {
            get { return Manager.TermsHandled; }
        }

        bool IPluginHandleEvaluation.ExpressionEvaluation(Term value, Term[][] args, ref Store context, ref Term[] result)
        {
            return Manager.ExpressionEvaluation(value, args, ref context, ref result);
        }

        bool IPluginLowLevelEvaluation.NumericEvaluation(Term value, TNumber[] args, ref TNumber result)
        {
            return Manager.NumericEvaluation(value, args, ref result);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
