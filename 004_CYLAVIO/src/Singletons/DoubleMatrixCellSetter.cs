namespace Singletons
{
    internal static class DoubleMatrixCellSetter
    {
        internal static void SetValue(double[,] matrix, int row, int column, double value) => matrix[row, column] = value;
    }
}
