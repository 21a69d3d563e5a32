using Teigha.Geometry;

namespace Singletons
{
    internal static class InstanceHolder0422
    {
        internal static Vector3d Negate(Vector3d vector) => vector.Negate();
    }
}
