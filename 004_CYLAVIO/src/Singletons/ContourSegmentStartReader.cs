using Teigha.Geometry;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class ContourSegmentStartReader
    {
        internal static Point3d Invoke(ContSegment segment) => segment.Start;
    }
}
