using CYLAVIO.Helpers;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ContourSegmentStart2dReader
    {
        internal static Point2d Apply(ContSegment segment) => segment.Start2D;
    }
}
