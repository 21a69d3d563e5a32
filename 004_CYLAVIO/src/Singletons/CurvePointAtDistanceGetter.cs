using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CurvePointAtDistanceGetter
    {
        internal static Point3d GetPointAtDist(Curve curve, double distance) => curve.GetPointAtDist(distance);
        internal static Point3d GetPointAtDistance(Curve curve, double distance) => curve.GetPointAtDist(distance);
        internal static Point3d Invoke(Curve curve, double distance) => curve.GetPointAtDist(distance);
    }
}
