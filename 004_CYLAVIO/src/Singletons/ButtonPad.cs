namespace Singletons
{
    internal static class ButtonPad
    {
        internal static void SetValue(double[,] matrix, int row, int column, double value) => matrix[row, column] = value;
    }
}
