using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Models.Topography;
using NetTopologySuite.Geometries;

namespace CYLAVIO.Helpers
{
    public static class Helper_NTS
    {
        /// <summary>The break lines' vertices and the existing TIN's vertices, each point once.</summary>
        public static List<Coordinate> convertLinesToPointsWithTin(List<LineString> lines, List<TriFace> tin)
        {
            var points = lines.SelectMany(l => l.Coordinates).ToList();
            foreach (TriFace face in tin)
                foreach (var v in new[] { face.Vertex1, face.Vertex2, face.Vertex3 })
                    points.Add(new CoordinateZ(v.X, v.Y, v.Z));
            return points.GroupBy(c => (c.X, c.Y)).Select(g => g.First()).ToList();
        }
    }
}
