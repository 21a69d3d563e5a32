using Teigha.Geometry;

namespace Singletons
{
    internal static class FactorByVectorMultiplier
    {
        internal static Vector3d Multiply(double factor, Vector3d vector) => factor * vector;
    }
}
