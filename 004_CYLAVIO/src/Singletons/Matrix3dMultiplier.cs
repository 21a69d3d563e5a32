using Teigha.Geometry;

namespace Singletons
{
    internal static class Matrix3dMultiplier
    {
        internal static Matrix3d Multiply(Matrix3d first, Matrix3d second) => first * second;
    }
}
