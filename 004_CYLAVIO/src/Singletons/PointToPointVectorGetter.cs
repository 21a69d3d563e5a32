using Teigha.Geometry;

namespace Singletons
{
    internal static class PointToPointVectorGetter
    {
        internal static Vector3d GetVectorTo(ref Point3d point, Point3d other) => point.GetVectorTo(other);
        internal static Vector3d Invoke(ref Point3d point, Point3d other) => point.GetVectorTo(other);
    }
}
