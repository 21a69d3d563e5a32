using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class LineDistanceAtPointGetter
    {
        internal static double GetDistAtPoint(Line line, Point3d point) => line.GetDistAtPoint(point);
    }
}
