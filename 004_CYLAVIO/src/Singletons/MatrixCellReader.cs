namespace Singletons
{
    internal static class MatrixCellReader
    {
        internal static double GetValue(double[,] matrix, int row, int column) => matrix[row, column];
    }
}
