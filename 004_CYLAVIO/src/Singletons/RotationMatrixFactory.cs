using Teigha.Geometry;

namespace Singletons
{
    internal static class RotationMatrixFactory
    {
        internal static Matrix3d CreateRotation(double angle, Vector3d axis, Point3d center) => Matrix3d.Rotation(angle, axis, center);
        internal static Matrix3d Rotation(double angle, Vector3d axis, Point3d center) => Matrix3d.Rotation(angle, axis, center);
    }
}
