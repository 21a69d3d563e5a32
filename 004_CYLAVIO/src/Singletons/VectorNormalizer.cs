using Teigha.Geometry;

namespace Singletons
{
    internal static class VectorNormalizer
    {
        internal static Vector3d Normalize(ref Vector3d vector) => vector.GetNormal();
    }
}
