using Teigha.Geometry;

namespace Singletons
{
    internal static class ArcDistanceCalculator
    {
        internal static double GetDistanceTo(CircularArc3d arc, Point3d point) => arc.GetDistanceTo(point);
    }
}
