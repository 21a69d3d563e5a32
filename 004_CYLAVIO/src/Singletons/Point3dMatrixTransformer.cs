using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dMatrixTransformer
    {
        internal static Point3d TransformBy(ref Point3d point, Matrix3d matrix) => point.TransformBy(matrix);
        internal static Point3d TransformPoint(ref Point3d point, Matrix3d matrix) => point.TransformBy(matrix);
    }
}
