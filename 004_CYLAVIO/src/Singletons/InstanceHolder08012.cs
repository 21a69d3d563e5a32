using Teigha.Geometry;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class InstanceHolder08012
    {
        internal static Point2d Apply(ContSegment segment) => segment.End2D;
    }
}
