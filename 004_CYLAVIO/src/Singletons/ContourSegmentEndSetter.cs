using CYLAVIO.Helpers;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ContourSegmentEndSetter
    {
        internal static void Invoke(ContSegment segment, Point3d end) => segment.End = end;
    }
}
