using Teigha.Geometry;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class ContourSegmentFactory
    {
        internal static ContSegment Invoke(Point3d start, Point3d end) => new ContSegment(start, end);
    }
}
