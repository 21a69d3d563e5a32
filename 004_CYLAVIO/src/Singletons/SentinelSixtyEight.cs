using Teigha.Geometry;

namespace Singletons
{
    internal static class SentinelSixtyEight
    {
        internal static Matrix3d Multiply(ref Matrix3d matrix, Matrix3d other) => matrix * other;
    }
}
