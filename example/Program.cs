// Does the host's part: loads the plug-in, defines y0 and D(t, y) = [y2, -y1] in a worksheet's
// store and evaluates NAME(y0, X1, X2, INTVLS, D(t, y)).
// Usage: dotnet run --project example -- NAME X1 X2 INTVLS Y1 Y2
using System;
using System.Globalization;
using GNUScientificLibrary;
using SMath.Manager;
using SMath.Math;
using SMath.Math.Numeric;

IPluginHandleEvaluation plugin = new Manager();
plugin.Initialize();
foreach (TermInfo info in plugin.TermsHandled)
    Console.WriteLine(info.Text + " " + info.Description);

Store store = new Store();
store.AddDefinition("y0", new TNumber(new double[,] { { double.Parse(args[4], CultureInfo.InvariantCulture) }, { double.Parse(args[5], CultureInfo.InvariantCulture) } }));
store.AddDefinition("D", y => new TNumber(new double[,] { { y[1].Matrix[1, 0] }, { -y[1].Matrix[0, 0] } }));

Term[][] arguments =
{
    new[] { new Term("y0", TermType.Operand, 0) },
    new[] { new Term(args[1], TermType.Operand, 0) },
    new[] { new Term(args[2], TermType.Operand, 0) },
    new[] { new Term(args[3], TermType.Operand, 0) },
    new[] { new Term("t", TermType.Operand, 0), new Term("y", TermType.Operand, 0), new Term("D", TermType.Function, 2) },
};
Term[] result = null;
if (!plugin.ExpressionEvaluation(new Term(args[0], TermType.Function, 5), arguments, ref store, ref result))
{
    Console.WriteLine(args[0] + " is not handled");
    return;
}
double[,] matrix = Computation.NumericCalculation(result, store).Matrix;
for (int i = 0; i < matrix.GetLength(0); i++)
{
    string[] row = new string[matrix.GetLength(1)];
    for (int j = 0; j < row.Length; j++)
        row[j] = matrix[i, j].ToString("G6", CultureInfo.InvariantCulture);
    Console.WriteLine(string.Join(" ", row));
}
