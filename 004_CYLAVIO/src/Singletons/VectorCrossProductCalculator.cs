using Teigha.Geometry;

namespace Singletons
{
    internal static class VectorCrossProductCalculator
    {
        internal static Vector3d CrossProduct(ref Vector3d vector, Vector3d other) => vector.CrossProduct(other);
    }
}
