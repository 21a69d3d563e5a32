using Teigha.Geometry;

namespace Singletons
{
    internal static class VectorSumCalculator
    {
        internal static Vector3d Add(Vector3d vector, Vector3d other) => vector + other;
    }
}
