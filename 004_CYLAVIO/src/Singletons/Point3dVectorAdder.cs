using Teigha.Geometry;

namespace Singletons
{
    internal static class Point3dVectorAdder
    {
        internal static Point3d Add(Point3d point, Vector3d vector) => point.Add(vector);
        internal static Point3d AddVector(Point3d point, Vector3d vector) => point.Add(vector);
        internal static Point3d Call(Point3d point, Vector3d vector) => point.Add(vector);
        internal static Point3d Offset(Point3d point, Vector3d vector) => point.Add(vector);
        internal static Point3d Translate(Point3d point, Vector3d vector) => point.Add(vector);
    }
}
