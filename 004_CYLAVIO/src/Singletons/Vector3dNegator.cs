using Teigha.Geometry;

namespace Singletons
{
    internal static class Vector3dNegator
    {
        internal static Vector3d Negate(Vector3d vector) => vector.Negate();
    }
}
