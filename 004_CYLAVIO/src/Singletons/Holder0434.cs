using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Holder0434
    {
        internal static double GetDistAtPoint(Polyline polyline, Point3d point) => polyline.GetDistAtPoint(point);
    }
}
