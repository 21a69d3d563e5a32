using CYLAVIO.Helpers;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ContourSegmentEndGetter
    {
        internal static Point3d Invoke(ContSegment segment) => segment.End;
    }
}
