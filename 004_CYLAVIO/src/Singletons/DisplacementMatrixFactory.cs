using Teigha.Geometry;

namespace Singletons
{
    internal static class DisplacementMatrixFactory
    {
        internal static Matrix3d Displacement(Vector3d vector) => Matrix3d.Displacement(vector);
    }
}
