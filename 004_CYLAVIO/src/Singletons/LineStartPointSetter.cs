using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class LineStartPointSetter
    {
        internal static void SetStartPoint(Line line, Point3d point) => line.StartPoint = point;
    }
}
