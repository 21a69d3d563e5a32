using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
    internal static class TriFaceSplitEdgeFinder
    {
        internal static (Point3d, Point3d, Point3d) SplitPoints(TriFace face, Point3d point) => face.getCommonEdge(point);
    }
}
