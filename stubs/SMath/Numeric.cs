// A plain stand-in for the SMath Studio host's API (SMath.Math.Numeric): only the members that the
// plug-in, its example and its tests call.
namespace SMath.Math.Numeric
{
    /// <summary>A number or a matrix; a vector is an n x 1 matrix.</summary>
    public class TNumber
    {
        public TNumber(double value)
        {
            Value = value;
        }

        public TNumber(double[,] matrix)
        {
            Matrix = matrix;
        }

        public double Value { get; }
        public double[,] Matrix { get; }
    }
}
