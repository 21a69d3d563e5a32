using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using Teigha.Geometry;

namespace CYLAVIO.Commands
{
    /// <summary>The convex hull of a set of points (NetTopologySuite computes it).</summary>
    internal class ConvexHull
    {
        /// <summary>The hull's vertices in order, the first not repeated at the end.</summary>
        internal List<Point2d> Generate(List<Point2d> points)
        {
            Geometry hull = new NetTopologySuite.Algorithm.ConvexHull(points.Select(p => new Coordinate(p.X, p.Y)).ToArray(), GeometryFactory.Default).GetConvexHull();
            Coordinate[] c = hull.Coordinates;
            return c.Take(hull is Polygon ? c.Length - 1 : c.Length).Select(k => new Point2d(k.X, k.Y)).ToList();
        }
    }
}
