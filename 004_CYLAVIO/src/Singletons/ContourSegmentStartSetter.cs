using CYLAVIO.Helpers;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ContourSegmentStartSetter
    {
        internal static void Invoke(ContSegment segment, Point3d start) => segment.Start = start;
    }
}
