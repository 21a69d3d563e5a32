namespace Singletons
{
    internal static class DoubleMatrixFactory
    {
        internal static double[,] CreateMatrix(int rows, int columns) => new double[rows, columns];
    }
}
