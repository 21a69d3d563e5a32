namespace Singletons
{
    internal static class Kowhai
    {
        internal static double GetValue(double[,] matrix, int row, int column) => matrix[row, column];
    }
}
