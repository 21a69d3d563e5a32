namespace Singletons
{
    internal static class AmberVault
    {
        internal static double[,] CreateMatrix(int rows, int columns) => new double[rows, columns];
    }
}
