using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public static partial class TinBoundaryDetection
    {
        /// <summary>
        /// The outline of a triangulated surface: an edge that only one triangle uses lies on the
        /// border; the border edges are walked head to tail from the first one.
        /// </summary>
        public static List<Point3d> GetBoundary(List<Point3d[]> triangles)
        {
            var edgeCounts = new Dictionary<(Point3d, Point3d), int>();
            foreach (Point3d[] t in triangles)
            {
                IncrementEdgeCount(edgeCounts, t[0], t[1]);
                IncrementEdgeCount(edgeCounts, t[1], t[2]);
                IncrementEdgeCount(edgeCounts, t[2], t[0]);
            }
            List<(Point3d p1, Point3d p2)> border = edgeCounts.Where(e => e.Value == 1).Select(e => (e.Key.Item1, e.Key.Item2)).ToList();
            return ExtractBoundaryPoints(border);
        }
    }
}
