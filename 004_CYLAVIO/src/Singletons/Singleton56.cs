using Teigha.Geometry;

namespace Singletons
{
    internal static class Singleton56
    {
        internal static Matrix3d Multiply(Matrix3d first, Matrix3d second) => first * second;
    }
}
