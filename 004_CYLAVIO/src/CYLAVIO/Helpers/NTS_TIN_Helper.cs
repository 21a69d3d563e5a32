/*
 * Builds and queries triangulated surfaces with NetTopologySuite, converting between Teigha CAD
 * geometry and NTS geometry. To find the triangles a polyline crosses, one method first narrows
 * the triangles with an STR-tree envelope query and then runs exact intersection tests in
 * parallel. Another Delaunay-triangulates raster sample points into TriFace objects that keep
 * their heights. The remaining two return raw NTS triangle collections, one of them constrained by
 * lines. No state is kept between calls.
 */
using NetTopologySuite.Geometries;
using NetTopologySuite.Index.Strtree;
using NetTopologySuite.Triangulate;
using NetTopologySuite.Triangulate.QuadEdge;
using CYLAVIO;
using CYLAVIO.Models.Raster;
using CYLAVIO.Models.Topography;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Helpers
{
    public class NTS_TIN_Helper
    {
        /// <summary>
        /// Returns the triangles whose 2D footprint touches the polyline. The result is empty for a
        /// null or empty triangle list or a polyline with fewer than two vertices, and its order
        /// can differ between runs.
        /// </summary>
        public static List<TriFace> GetFacesAlongPolylineFast(Polyline poly, List<TriFace> tris)
        {
            var results = new List<TriFace>();

            if (tris == null || tris.Count == 0) return results;

            // 1. Setup Geometry
            var factory = new GeometryFactory();
            var coords = new List<Coordinate>();

            for (int i = 0; i < poly.NumberOfVertices; i++)
            {
                var coord = poly.GetPoint3dAt(i);
                // Z is dropped, so the intersection test is purely planar.
                coords.Add(new Coordinate(coord.X, coord.Y));
            }

            // A LineString needs at least two points.
            if (coords.Count < 2) return results;
            var line = factory.CreateLineString(coords.ToArray());

            // 2. BUILD SPATIAL INDEX
            var tree = new STRtree<TriFace>();
            foreach (var tri in tris)
            {
                tree.Insert(tri.GetEnvelope(), tri);
            }
            tree.Build(); // Critical step: prepares the tree for fast query

            // 3. Query Only Nearby Triangles
            var candidates = tree.Query(line.EnvelopeInternal);

            // 4. Precise Check on Candidates
            var concurrentBag = new ConcurrentBag<TriFace>();

            // A List cannot be added to safely from several threads, so hits are collected in a
            // ConcurrentBag.
            System.Threading.Tasks.Parallel.ForEach(candidates, tri =>
            {
                var poly2d = tri.GetPolygon();

                // Check intersection
                if (poly2d.Intersects(line))
                {
                    concurrentBag.Add(tri);
                }
            });

            return concurrentBag.ToList();
        }
        
        /// <summary>
        /// Delaunay-triangulates the points using Lon as X and Lat as Y, carrying Z through into
        /// each TriFace corner.
        /// </summary>
        public static List<TriFace> createTinFromTiffPoints(List<TiffPoint> pnts)
        {
            var gon = new List<TriFace>();
            var factory = new GeometryFactory();
            var coords = new List<CoordinateZ>();

            foreach (var item in pnts)
            {
                coords.Add(new CoordinateZ(item.Lon, item.Lat, item.Z));
            }

            var mtext = factory.CreateMultiPointFromCoords(coords.ToArray<Coordinate>());
            var triangulation = new DelaunayTriangulationBuilder();
            triangulation.SetSites(mtext);
            var gcol = triangulation.GetTriangles(factory);
            foreach (var geometry in gcol.Geometries)
            {
                var poly = (Polygon)geometry;
                // Each triangle's polygon ring is closed, so it has four coordinates with the last
                // repeating the first; indices 0 to 2 are the three distinct corners.
                var p1 = new Point3d(geometry.Coordinates[0].X, geometry.Coordinates[0].Y, geometry.Coordinates[0].Z);
                var p2 = new Point3d(geometry.Coordinates[1].X, geometry.Coordinates[1].Y, geometry.Coordinates[1].Z);
                var p3 = new Point3d(geometry.Coordinates[2].X, geometry.Coordinates[2].Y, geometry.Coordinates[2].Z);
                var tin = new TriFace(p1, p2, p3);
                gon.Add(tin);
            }
            return gon;
        }

        public static GeometryCollection CreateConformingDelaunayTriangulation(List<LineString> lines, List<TriFace> tin)
        {
            GeometryFactory factory = new GeometryFactory();
            // 2. Set up the triangulation builder
            var triangulation = new ConformingDelaunayTriangulationBuilder();
            // The sites come from the constraint lines combined with the existing TIN, so the new
            // vertices keep heights taken from it.
            var points = Helper_NTS.convertLinesToPointsWithTin(lines, tin);
            triangulation.SetSites(factory.CreateMultiPointFromCoords(points.ToArray()));

            // 3. Define your specific constraint lines
            var geometryArray = lines.ToArray<Geometry>();
            var geometryCollection = new GeometryCollection(geometryArray);

            // Add them as constraints
            triangulation.Constraints = geometryCollection;

            // 4. Execute
            var sub = triangulation.GetSubdivision();

            // Setting the constraints makes the triangle edges follow the input lines, and the
            // builder may add vertices to achieve this.
            return (GeometryCollection)triangulation.GetTriangles(factory);
        }

        /// <summary>
        /// Triangulates only the given points, with no constraint lines.
        /// </summary>
        public static GeometryCollection CreateConformingDelaunayTriangulation(List<Coordinate> points)
        {
            GeometryFactory factory = new GeometryFactory();
            // 2. Set up the triangulation builder
            var triangulation = new DelaunayTriangulationBuilder();
            triangulation.SetSites(points);

            var sub = triangulation.GetSubdivision();

            return (GeometryCollection)triangulation.GetTriangles(factory);
        }
    }
}
