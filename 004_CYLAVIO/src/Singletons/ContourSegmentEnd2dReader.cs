using Teigha.Geometry;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class ContourSegmentEnd2dReader
    {
        internal static Point2d Apply(ContSegment segment) => segment.End2D;
    }
}
