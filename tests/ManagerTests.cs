/*
 * Drives the plug-in through the host's evaluation interface, using the stub store and evaluator.
 * Each test gets a new Manager, initialised in the constructor, and Evaluate passes it NAME(y0, 0,
 * 1, 10, D(t, y)). The solver tests define D as the oscillator y1' = y2, y2' = -y1; from [0, 1]
 * its solution is [sin t, cos t]. The returned terms are evaluated back into a matrix through the
 * stub's mat handling.
 */
namespace GNUScientificLibrary.Tests
{
    using System;
    using System.IO;
    using System.Linq;
    using SMath.Manager;
    using SMath.Math;
    using SMath.Math.Numeric;
    using Xunit;

    /// <summary>
    /// Calls the plug-in as the host does. One class, so the tests never share Manager's statics at once.
    /// </summary>
    public class ManagerTests
    {
        private readonly IPluginHandleEvaluation plugin = new Manager();

        public ManagerTests()
        {
            plugin.Initialize();
        }

        private static Term Operand(string text)
        {
            return new Term(text, TermType.Operand, 0);
        }

        /// <summary>NAME(y0, 0, 1, 10, D(t, y)) with y0 = [0, 1].</summary>
        private bool Evaluate(Term value, Store store, ref Term[] result)
        {
            // This replaces any y0 the caller already put in the store, so every call starts from
            // [0, 1].
            store.AddDefinition("y0", new TNumber(new double[,] { { 0 }, { 1 } }));
            Term[][] args =
            {
                new[] { Operand("y0") }, new[] { Operand("0") }, new[] { Operand("1") }, new[] { Operand("10") },
                new[] { Operand("t"), Operand("y"), new Term("D", TermType.Function, 2) },
            };
            return plugin.ExpressionEvaluation(value, args, ref store, ref result);
        }

        [Fact]
        public void TermsHandledHoldsTheFiveFunctionsWithFiveArguments()
        {
            Assert.Equal(new[] { "gslrk2", "gslrk4", "gslrk8pd", "gslrkck", "gslrkf45" }, plugin.TermsHandled.Select(info => info.Text).OrderBy(text => text, StringComparer.Ordinal));
            Assert.All(plugin.TermsHandled, info => Assert.Equal(5, info.Arguments.Length));
        }

        [Fact]
        public void TermsNotOfThePluginAreNotHandled()
        {
            Term[] result = null;
            // Each call must give false: a name outside the five, gslrk4 with four arguments
            // instead of five, and gslrk4 as an operand rather than a function.
            Assert.False(Evaluate(new Term("gslrk9", TermType.Function, 5), new Store(), ref result));
            Assert.False(Evaluate(new Term("gslrk4", TermType.Function, 4), new Store(), ref result));
            Assert.False(Evaluate(Operand("gslrk4"), new Store(), ref result));
        }

        [Theory]
        [InlineData("gslrk2")]
        [InlineData("gslrk4")]
        [InlineData("gslrkf45")]
        [InlineData("gslrkck")]
        [InlineData("gslrk8pd")]
        public void SolvesTheOscillator(string name)
        {
            Store store = new Store();
            // D receives its evaluated arguments [t, y], and y is a 2 x 1 matrix. Rows 0 and 1 of
            // y hold y1 and y2, so D returns [y2, -y1].
            store.AddDefinition("D", y => new TNumber(new double[,] { { y[1].Matrix[1, 0] }, { -y[1].Matrix[0, 0] } }));
            Term[] result = null;
            Assert.True(Evaluate(new Term(name, TermType.Function, 5), store, ref result));

            double[,] matrix = Computation.NumericCalculation(result, store).Matrix;
            // Ten intervals give 11 rows. Each row holds x and two components, so there are 3
            // columns.
            Assert.Equal(11, matrix.GetLength(0));
            Assert.Equal(3, matrix.GetLength(1));
            for (int k = 0; k <= 10; k++)
            {
                // Each row's x must be the target k / 10 to 12 decimal places.
                Assert.Equal(k / 10.0, matrix[k, 0], 12);
                // The 1e-5 bound leaves room above the 1e-6 absolute tolerance that Odeiv2 gives
                // the GSL driver.
                Assert.True(Math.Abs(matrix[k, 1] - Math.Sin(k / 10.0)) < 1e-5);
                Assert.True(Math.Abs(matrix[k, 2] - Math.Cos(k / 10.0)) < 1e-5);
            }
        }

        [Fact]
        public void AnErrorInTheSystemIsLoggedAndRethrown()
        {
            Term[] result = null;
            // The new store has no definition of D, so the system cannot be evaluated. The error
            // must come back as an exception tagged with the term and its argument count. The
            // exception must name D after that tag, and the same message must appear in
            // Manager.LogFile.
            Exception ex = Assert.Throws<Exception>(() => Evaluate(new Term("gslrk4", TermType.Function, 5), new Store(), ref result));
            Assert.StartsWith("[ERROR] [gslrk4(5)]", ex.Message);
            Assert.Contains("D", ex.Message.Substring("[ERROR] [gslrk4(5)]".Length));
            Assert.Contains(ex.Message, File.ReadAllText(Manager.LogFile));
        }
    }
}
