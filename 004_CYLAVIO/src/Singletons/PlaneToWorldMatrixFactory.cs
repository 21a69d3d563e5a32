using Teigha.Geometry;

namespace Singletons
{
    internal static class PlaneToWorldMatrixFactory
    {
        internal static Matrix3d PlaneToWorld(Vector3d normal) => Matrix3d.PlaneToWorld(normal);
    }
}
