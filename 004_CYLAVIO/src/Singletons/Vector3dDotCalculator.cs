using Teigha.Geometry;

namespace Singletons
{
    internal static class Vector3dDotCalculator
    {
        internal static double DotProduct(ref Vector3d vector, Vector3d other) => vector.DotProduct(other);
    }
}
