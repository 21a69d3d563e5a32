using Teigha.Geometry;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class InstanceHolder07911
    {
        internal static Point3d Invoke(ContSegment segment) => segment.Start;
    }
}
