using Teigha.Geometry;

namespace Singletons
{
    internal static class MatrixProductCalculator
    {
        internal static Matrix3d Multiply(ref Matrix3d matrix, Matrix3d other) => matrix * other;
    }
}
