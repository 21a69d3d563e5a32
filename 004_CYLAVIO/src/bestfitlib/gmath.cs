namespace bestfitlib
{
    /// <summary>
    /// The matrix calls of helmert2D, handed on to MathHelper, which holds the same work under
    /// other names.
    /// </summary>
    public static class gmath
    {
        public static double[,] GetArray(int rows, int columns) => MathHelper.zeros(rows, columns);
        public static double[,] GetDiagArray(int n) => MathHelper.IdentityMatrix(n);
        public static void SetValue(double[,] matrix, int row, int column, double value) => matrix[row, column] = value;
        public static double GetValue(double[,] matrix, int row, int column) => matrix[row, column];
        public static double[,] mtxMul(double[,] a, double[,] b) => MathHelper.MatrixProduct(a, b);
        public static double[,] transpose(double[,] matrix) => MathHelper.TransposeMatrix(matrix);
        public static double[,] inverse(double[,] matrix) => MathHelper.InvertMatrix(matrix);
    }
}
