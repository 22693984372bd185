// A plain stand-in for the SMath Studio host's API (SMath.Manager): only the members that the
// plug-in, its example and its tests call.
namespace SMath.Manager
{
    public enum TermType { Operand, Function }

    public enum ArgumentSections { Lookup, Placeholder, Simple, Vector, ComplexNumber, Expression }

    public enum FunctionSections { None, Unknown }

    /// <summary>One token of an expression in reverse Polish order.</summary>
    public class Term
    {
        public Term(string text, TermType type, int childCount)
        {
            Text = text;
            Type = type;
            ChildCount = childCount;
        }

        public string Text { get; }
        public TermType Type { get; }
        public int ChildCount { get; }

        public override bool Equals(object obj)
        {
            return obj is Term term && term.Text == Text && term.Type == Type && term.ChildCount == ChildCount;
        }

        public override int GetHashCode()
        {
            return System.HashCode.Combine(Text, Type, ChildCount);
        }
    }

    public class ArgumentInfo
    {
        public ArgumentInfo(ArgumentSections section)
        {
        }
    }

    public class TermInfo
    {
        public TermInfo(string text, TermType type, string description, FunctionSections section, bool visible, params ArgumentInfo[] arguments)
        {
            Text = text;
            Description = description;
            Arguments = arguments;
        }

        public string Text { get; }
        public string Description { get; }
        public ArgumentInfo[] Arguments { get; }
    }

    public static class GlobalParams
    {
        public static string CurLang3Letter = "ENG";
    }
}
