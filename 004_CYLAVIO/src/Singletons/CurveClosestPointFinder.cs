using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CurveClosestPointFinder
    {
        internal static Point3d GetClosestPointTo(Curve curve, Point3d point, bool extend) => curve.GetClosestPointTo(point, extend);
    }
}
