using Teigha.Geometry;

namespace Singletons
{
    internal static class ScalingMatrixFactory
    {
        internal static Matrix3d CreateMatrix(double scale, Point3d center) => Matrix3d.Scaling(scale, center);
        internal static Matrix3d Scaling(double scale, Point3d center) => Matrix3d.Scaling(scale, center);
    }
}
