using Teigha.Geometry;
using Teigha.DatabaseServices;
using CYLAVIO.Extensions;

namespace Singletons
{
    internal static class PointInBoundaryChecker
    {
        internal static bool IsInside(Point3d point, Polyline boundary) => boundary.InsidePolygon(point);
    }
}
