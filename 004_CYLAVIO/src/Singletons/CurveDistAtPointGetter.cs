using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CurveDistAtPointGetter
    {
        internal static double GetDistAtPoint(Polyline polyline, Point3d point) => polyline.GetDistAtPoint(point);
        internal static double GetDistAtPoint(Curve curve, Point3d point) => curve.GetDistAtPoint(point);
    }
}
