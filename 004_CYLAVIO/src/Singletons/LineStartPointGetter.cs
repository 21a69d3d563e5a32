using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class LineStartPointGetter
    {
        internal static Point3d GetBasePoint(Line line) => line.StartPoint;
    }
}
