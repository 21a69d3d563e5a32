using Teigha.Geometry;

namespace Singletons
{
    internal static class VectorByFactorMultiplier
    {
        internal static Vector3d Multiply(Vector3d vector, double factor) => vector * factor;
    }
}
