using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder05214
    {
        internal static double DotProduct(ref Vector3d vector, Vector3d other) => vector.DotProduct(other);
    }
}
