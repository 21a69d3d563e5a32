using NetTopologySuite.Geometries;
using NetTopologySuite.Index.Strtree;
using NetTopologySuite.Operation.Linemerge;
using NetTopologySuite.Operation.Polygonize;
using NetTopologySuite.Operation.Union;
using NetTopologySuite.Precision;
using CYLAVIO;
using CYLAVIO.Extensions;
using CYLAVIO.Model;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models.Topography;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Teigha.Geometry;
using TriangleNet.Geometry;
using AppContext = CYLAVIO.Model.AppContext;
using Coordinate = NetTopologySuite.Geometries.Coordinate;
using Point = NetTopologySuite.Geometries.Point;
using Polygon = NetTopologySuite.Geometries.Polygon;
using Polyline = Teigha.DatabaseServices.Polyline;

namespace CYLAVIO.Extensions
{
    public static class NTS_Extensions
    {
        public static Coordinate[] ToNtsClosedRing(Polyline pl, int arcStepsPer90 = 8)
        {
            var coords = new List<Coordinate>();
            int count = pl.NumberOfVertices;
            if (count < 2) return null;

            for (int i = 0; i < count; i += 1)
            {
                int j = (i + 1) % count;
                var p1 = pl.GetPoint2dAt(i);
                var p2 = pl.GetPoint2dAt(j);
                double bulge = pl.GetBulgeAt(i);

                // If bulge is ~0, straight segment
                if (Math.Abs(bulge) < 1e-12)
                {
                    if (coords.Count == 0)
                        coords.Add(new Coordinate(p1.X, p1.Y));
                    coords.Add(new Coordinate(p2.X, p2.Y));
                    continue;
                }

                // Otherwise compute arc
                var arc = pl.GetArcSegment2dAt(i);
                double sweepDeg = Math.Abs(arc.StartAngle - arc.EndAngle) * 180.0 / Math.PI;
                if (sweepDeg < 0.001) sweepDeg = 0.001;

                int nSteps = Math.Max(1, (int)Math.Ceiling((sweepDeg / 90.0) * arcStepsPer90));

                if (coords.Count == 0)
                    coords.Add(new Coordinate(arc.StartPoint.X, arc.StartPoint.Y));

                for (int s = 0; s <= nSteps; s += 1)
                {
                    double t = (double)s / nSteps;
                    double angle = arc.StartAngle + (arc.IsClockWise ? -1 : 1) * (sweepDeg * Math.PI / 180.0 * t);
                    Point2d ptOnArc = arc.Center + Vector2d.XAxis.RotateBy(angle) * arc.Radius;
                    coords.Add(new Coordinate(ptOnArc.X, ptOnArc.Y));
                }
            }

            // Ensure closed ring
            if (!coords[0].Equals2D(coords[coords.Count - 1]))
                coords.Add(new Coordinate(coords[0].X, coords[0].Y));
            return coords.ToArray(); 
        }

        public static SP_Polyline CreatePolylinesNoIntersectionsNts(IEnumerable<SP_Line> lines, double gridSnap = 0.001, bool onlyLongestPath = true)
        {
            SP_Polyline result = new();
            List<SP_Line> segments = lines?.ToList();
            if (segments == null || segments.Count == 0) return result; 

            var factory = new GeometryFactory();
            List<Geometry> nodes = new List<Geometry>(segments.Count);                                                     // Build NTS nodes from our lines

            foreach (SP_Line l in segments)
            {
                Point3d p1 = l.EndPoint;
                Point3d p2 = l.StartPoint;
                nodes.Add(
                    factory.CreateLineString(
                        new[]
                        {
                            new CoordinateZ(p1.X, p1.Y, p1.Z),
                            new CoordinateZ(p2.X, p2.Y, p2.Z)
                        }
                    )
                );
            }

            var noded = factory.BuildGeometry(nodes).Union();

            if (gridSnap > 0)                                                                                               // Snap to the grid
            {
                var snapper = new PrecisionModel(1.0 / gridSnap);
                noded = GeometryPrecisionReducer.Reduce(noded, snapper);
            }

            var merger = new LineMerger();                                                                                  // Merge linework

            if (noded is GeometryCollection gc)                                                                             // Add lines into merger
            {
                var geoms = gc.Geometries;
                for (int i = 0; i < geoms.Length; i++)
                {
                    var g = geoms[i];
                    merger.Add(g);
                }
            }
            else
                merger.Add(noded);

            var linestrings = merger.GetMergedLineStrings().Cast<LineString>().ToList();
            if (linestrings.Count == 0) return result;

            // Select longest linestring (path) or all

            if (onlyLongestPath)
                linestrings = linestrings.OrderByDescending(ls => ls.Length).Take(1).ToList();                              // Pick the longest path

            foreach (var ls in linestrings)
            {
                var coords = ls.Coordinates;
                int n = ls.IsClosed ? coords.Length - 1 : coords.Length;                                                    // avoid duplicate closing point

                for (int i = 0; i < n; i++)
                {
                    var c = coords[i];   
                    var node = result.vertices.Add(
                        new Point3d(c.X, c.Y, double.IsNaN(c.Z) ? 0.0 : c.Z));
                }
            }
            return result;
        }

        public static List<SP_Polyline> CreatePolylinesFromSegmentsNts(IEnumerable<SP_Line> segments, double gridSnap = 0.001)
        {
            var result = new List<SP_Polyline>();
            if (segments == null)
                return result;

            IList<SP_Line> segList = segments is IList<SP_Line> l ? l : segments.ToList();
            if (segList.Count == 0)
                return result;

            GeometryFactory factory = new GeometryFactory();

            // Build NTS nodes from our lines
            List<Geometry> nodes = new List<Geometry>(segList.Count);

            foreach (SP_Line seg in segList)
            {
                Point3d p1 = seg.EndPoint;
                Point3d p2 = seg.StartPoint;

                if (p1.X == p2.X && p1.Y == p2.Y)                                                                       // Never add a zero length segment to nodes
                    continue;

                nodes.Add(
                    factory.CreateLineString(
                        new[]
                        {
                            new CoordinateZ(p1.X, p1.Y, p1.Z), 
                            new CoordinateZ(p2.X, p2.Y, p2.Z)   
                        }
                    )
                );
            }

            if (nodes.Count == 0)
                return result;

            Geometry noded = factory.BuildGeometry(nodes);

            if (gridSnap > 0)                                                                                               // Snap to the grid
            {
                var snapper = new PrecisionModel(1.0 / gridSnap);
                noded = GeometryPrecisionReducer.Reduce(noded, snapper);
            }

            var merger = new LineMerger();                                                                                  // Merge linework

            if (noded is GeometryCollection gc)                                                                             // Add lines into merger
            {
                for (int i = 0; i < gc.Count; i++) merger.Add(gc.GetGeometryN(i));
            }
            else
                merger.Add(noded);

            // Convert each merged LineString to an SP_Polyline

            var linestrings = merger.GetMergedLineStrings().Cast<LineString>().ToList();
            if (linestrings.Count == 0)
                return result;

            foreach (LineString ls in linestrings)
            {
                var coords = ls.Coordinates;
                if (coords == null || coords.Length < 2)
                    continue;

                var ply = new SP_Polyline();

                // If closed: we will emit vertices excluding the duplicated closing coordinate

                int n = ls.IsClosed ? coords.Length - 1 : coords.Length;                                                // avoid duplicate closing point

                for (int j = 0; j < n; j += 1)
                {
                    var c = coords[j];
                    double z = double.IsNaN(c.Z) ? 0.0 : c.Z;

                    int id = ply.vertices.Add(
                        new Point3d(c.X, c.Y, z));         // use 3D point
                }

                result.Add(ply);
            }

            return result;
        }

        public static SP_Polyline CreateClosedPolylineWithNts(IEnumerable<SP_Line> lines, double gridSnap = 0.001)
        {
            var factory = new GeometryFactory();

            var nodes = new List<Geometry>();                                                                               // Build NTS nodes from our lines

            foreach (var line in lines)
            {
                var p1 = line.EndPoint;
                var p2 = line.StartPoint;
                nodes.Add(
                    factory.CreateLineString(
                        new[]
                        {
                            new CoordinateZ(p1.X, p1.Y, p1.Z), 
                            new CoordinateZ(p2.X, p2.Y, p2.Z)
                        }
                    )
                );
            }

            var noded = factory.BuildGeometry(nodes).Union();

            if (gridSnap > 0)                                                                                               // Optionally snap to the grid
            {
                var snapper = new PrecisionModel(1.0 / gridSnap);
                noded = GeometryPrecisionReducer.Reduce(noded, snapper);
            }

            var polygonizer = new Polygonizer();                                                                            // Polygonize - creates all possible closed polygons, including outer 

            if (noded is GeometryCollection gc)                                                                             // Add lines into polygonizer
            {
                var geoms = gc.Geometries;
                for (int i = 0; i < geoms.Length; i++)
                {
                    var g = geoms[i];
                    polygonizer.Add(g);
                }
            }
            else
                polygonizer.Add(noded);

            var polys = polygonizer.GetPolygons().Cast<Polygon>().ToList();
            if (polys.Count == 0) throw new Exception("No closed polygon found.");

            // Pick the polygon with the largest area

            var biggest = polys.OrderByDescending(p => p.Area).First();
            var coords = biggest.ExteriorRing.Coordinates;

            SP_Polyline polyline = new();

            for (int i = 0; i < coords.Length - 1; i += 1)                                                                  // Convert back to SP_Polyline
            {
                polyline.vertices.Add(
                    new Point3d(coords[i].X, coords[i].Y, double.IsNaN(coords[i].Z) ? 0.0 : coords[i].Z));
            }

            return polyline;
        }
        public static bool IsPolygonCCW(List<Point2d> pts)
        {
            double sum = 0;
            for (int i = 0; i < pts.Count; i += 1)
            {
                var p1 = pts[i];
                var p2 = pts[(i + 1) % pts.Count];
                sum += (p2.X - p1.X) * (p2.Y + p1.Y);
            }
            return sum < 0;                                                                                                 // <0 means counter-clockwise in X-right, Y-up
        }

        public static Polyline getPolyline(this List<Coordinate> coords, bool closed = false)
        {
            Polyline poly = new();
            foreach (var c in coords)
                poly.AddVertexAt(
                    poly.NumberOfVertices,
                    new Point2d(c.X, c.Y),
                    0.0,                    
                    0.0,                    
                    0.0                     
                );
            poly.Closed = closed;
            return poly;
        }

        public static STRtree<TriFace> BuildSpatialIndex(List<TriFace> triFaces)
        {
            var strTree = new STRtree<TriFace>();

            foreach (TriFace tface in triFaces)
            {
                Polygon triPoly = tface.GetPolygon();
                strTree.Insert(triPoly.EnvelopeInternal, tface);                    // uses bounding box
            }
            return strTree;
        }

        public static HashSet<Coordinate> GetIntersectionPoints(List<TriFace> triFaces1, STRtree<TriFace> strTree2)
        {
            ConcurrentBag<Coordinate> intersectionPoints = new();

            System.Threading.Tasks.Parallel.ForEach(triFaces1, tface1 =>
            {
                Polygon polygon1 = tface1.GetPolygon();
                var candidates = strTree2.Query(polygon1.EnvelopeInternal);                                                 // Query strTree2 by bounding box
                foreach (TriFace candidate in candidates)
                {
                    Polygon polygon2 = candidate.GetPolygon();
                    if (!polygon1.Intersects(polygon2))
                        continue;

                    Geometry intersection = polygon1.Intersection(polygon2);                                                // Then do the actual intersection
                    if (polygon1.Within(polygon2))                                                                          // Whole triangle lies in the other one → add its vertices
                    {
                        intersectionPoints.Add(new Coordinate(tface1.Vertex1.X, tface1.Vertex1.Y));
                        intersectionPoints.Add(new Coordinate(tface1.Vertex2.X, tface1.Vertex2.Y));
                        intersectionPoints.Add(new Coordinate(tface1.Vertex3.X, tface1.Vertex3.Y));
                    }
                    else
                    {
                        Coordinate[] coords = intersection.Coordinates;
                        for (int i = 0; i < coords.Length; i += 1)
                        {
                            Coordinate c = coords[i];
                            intersectionPoints.Add(c);
                        }
                    }
                }
            });
            return new HashSet<Coordinate>(intersectionPoints, new CoordinateEqualityComparer());
        }

        public static HashSet<Coordinate> GetIntersectionPoints1(List<TriFace> triFaces1, STRtree<TriFace> strTree2)
        {
            HashSet<Coordinate> intersectionPoints = new(new CoordinateEqualityComparer());
            System.Threading.Tasks.Parallel.ForEach(triFaces1, tface1 =>
            {
                Polygon polygon1 = tface1.GetPolygon();
                var candidates = strTree2.Query(polygon1.EnvelopeInternal);                                                 // Query strTree2 by bounding box
                foreach (TriFace candidate in candidates)
                {
                    Polygon polygon2 = candidate.GetPolygon();
                    if (!polygon1.Intersects(polygon2))
                        continue;

                    Geometry intersection = polygon1.Intersection(polygon2);                                                // Then do the actual intersection

                    switch (intersection)
                    {
                        case Point _:
                        case MultiPoint _:
                        case LineString _:
                        case Polygon _:
                            lock (intersectionPoints)
                            {
                                foreach (var c in intersection.Coordinates)
                                    intersectionPoints.Add(c);
                            }
                            break;

                        case MultiLineString _:
                        case MultiPolygon _:
                            lock (intersectionPoints)
                            {
                                for (int i = 0; i < intersection.NumGeometries; i += 1)
                                {
                                    foreach (var c in intersection.GetGeometryN(i).Coordinates)
                                        intersectionPoints.Add(c);
                                }
                            }
                            break;
                    }
                }
            });
            return intersectionPoints;
        }

        public static List<CoordinateZ> GetZValuesForPointsFromTree(IEnumerable<Coordinate> intersectionPoints, STRtree<TriFace> strTree)
        {
            List<CoordinateZ> zValuesTin2 = new List<CoordinateZ>();
            foreach (Coordinate c in intersectionPoints)
            {
                if (c == null)
                    continue;

                // Query the tree for triangles whose BOUNDING BOX (Envelope) intersects with this point
                var candidates = strTree.Query(new Envelope(c));
                if (candidates.Count == 0)
                {
                    zValuesTin2.Add(new CoordinateZ(c.X, c.Y, 4444));
                    continue;
                }

                // Convert candidates (items stored) to a List<TriFace> for the GetZ function
                List<TriFace> candidateList = candidates.ToList();

                // Find the triangle in candidateList that contains the point, then compute its Z
                TriFace triFace = candidateList.getPointTriFace(new Point2d(c.X, c.Y));
                if (triFace == null)
                {
                    continue;
                }

                double z = triFace.GetZ(new Point2d(c.X, c.Y));

                zValuesTin2.Add(new CoordinateZ(c.X, c.Y, z));
            }
            return zValuesTin2;
        }

        public static List<CoordinateZ> GetDifferenceOfZValues(List<CoordinateZ> list1, List<CoordinateZ> list2)
        {
            List<CoordinateZ> differences = new List<CoordinateZ>();

            if (list1.Count != list2.Count)
            {
                throw new ArgumentException(ResourceTool.GetString("kVectorsShouldHaveTheSameNumberOfElementsUSeDifferentMethod"));
            }

            for (int i = 0; i < list1.Count; i += 1)
            {
                var coord1 = list1[i];
                var coord2 = list2[i];

                if (Math.Abs(coord1.X - coord2.X) >= NtsDelaunator.Tolerance1 ||
                    Math.Abs(coord1.Y - coord2.Y) >= NtsDelaunator.Tolerance1)
                {
                    continue;
                }

                var differenceZ = coord1.Z - coord2.Z;

                differences.Add(new CoordinateZ(coord1.X, coord1.Y, differenceZ));
            }
            return differences;
        }

        public static List<CoordinateZ> GetMatchingPoints(
            List<Coordinate> list1,  
            List<CoordinateZ> list2) 
        {
            // Build a lookup set of X,Y from list1
            var set1 = list1
                .Select(c => (c.X, c.Y))
                .ToHashSet(); 

            // Filter list2 to keep only matching points
            return list2
                .Where(c => set1.Contains((c.X, c.Y)))
                .ToList();
        }

        public static (List<CoordinateZ> matching1, List<CoordinateZ> matching2) GetMatchingPointsLists(List<CoordinateZ> list1, List<CoordinateZ> list2)
        // Find coordinates in both lists based on X and Y only (ignoring Z)
        {
            var xyList1 = list1.Select(c => (c.X, c.Y)).ToHashSet();
            var xyList2 = list2.Select(c => (c.X, c.Y)).ToHashSet();
            var matchingXY = xyList1.Intersect(xyList2);                                                                    // Get matching X,Y pairs (intersection)

            var matching1 = list1.Where(c => matchingXY.Contains((c.X, c.Y))).ToList();                                     // Return full CoordinateZ for matching points from each list
            var matching2 = list2.Where(c => matchingXY.Contains((c.X, c.Y))).ToList();
            return (matching1, matching2);
        }

        public static Geometry PolygonizeStrTree(STRtree<TriFace> strTree, Envelope fullEnvelope, GeometryFactory geomFactory)
        {
            List<Polygon> polygons = new();                                                                                 // go from tree to polygon
            var treeTin1Tris = strTree.Query(fullEnvelope)?.ToList();
            if (treeTin1Tris == null || treeTin1Tris.Count == 0)
            {
                AppContext.ShowError(ResourceTool.GetString("kNoTrianglesFoundInTheTreeReturningEmptyMultipolygon"));
                return geomFactory.CreateMultiPolygon();
            }

            foreach (var triFace in treeTin1Tris)
            {
                Polygon triPoly = triFace.GetPolygon();
                polygons.Add(triPoly);
            }

            if (polygons.Count == 0)
            {
                AppContext.ShowError(ResourceTool.GetString("kNoPolygonsCreatedFromTrianglesReturningEmptyMultipolygon"));
                return geomFactory.CreateMultiPolygon();
            }

            return PolygonizeBoundaryTriangles(treeTin1Tris, geomFactory);
        }

        public static Geometry PolygonizeBoundaryTriangles(List<TriFace> allTriangles, GeometryFactory geomFactory)
        {
            var edgeCounts = GetEdgeCounts(allTriangles);
            var boundaryEdges = edgeCounts.Where(edge => edge.Value == 1)
                                          .Select(edge => edge.Key).ToList();

            if (boundaryEdges.Count == 0)                                                                                   // Handle case where there are no boundary edges
            {
                AppContext.ShowError(ResourceTool.GetString("kNoBoundaryEdgesFoundReturningEmptyMultipolygon"));
                return geomFactory.CreateMultiPolygon();
            }

            var boundaryLines = boundaryEdges
                .Select(edge => geomFactory.CreateLineString(new[] { edge.p1, edge.p2 })).ToList();  // Convert edges to LineStrings

            var polygonizer = new Polygonizer();
            polygonizer.Add(boundaryLines.Cast<Geometry>().ToList());
            var polygons = polygonizer.GetPolygons();
            if (polygons.Count == 0)
            {
                AppContext.ShowError(ResourceTool.GetString("kNoPolygonsCreatedFromBoundaryEdgesReturningEmptyMultipolygon"));
                return geomFactory.CreateMultiPolygon();
            }

            // Build a geometry of all polygons
            return geomFactory.BuildGeometry(polygons.Cast<Geometry>().ToList());
        }

        public static Dictionary<(Coordinate p1, Coordinate p2), int> GetEdgeCounts(List<TriFace> allTriangles)
        {
            var edgeCounts = new ConcurrentDictionary<(Coordinate, Coordinate), int>();
            System.Threading.Tasks.Parallel.ForEach(allTriangles, triangle =>
            {

                var edges = polygonGetTriangleEdgesForBoundaryCheck(triangle);
                foreach (var e in edges)
                {
                    edgeCounts.AddOrUpdate(e, 1, (key, count) => count + 1);
                }
            });
            return edgeCounts.ToDictionary(edge => edge.Key,
                                           edge => edge.Value);
        }

        private static IEnumerable<(Coordinate p1, Coordinate p2)> polygonGetTriangleEdgesForBoundaryCheck(TriFace triangle)
        {
            Coordinate[] vertices = {
                    new Coordinate(triangle.Vertex1.X, triangle.Vertex1.Y),
                    new Coordinate(triangle.Vertex2.X, triangle.Vertex2.Y),
                    new Coordinate(triangle.Vertex3.X, triangle.Vertex3.Y)
                };

            return new (Coordinate, Coordinate)[] {
                    (vertices[0], vertices[1]),
                    (vertices[1], vertices[2]),
                    (vertices[2], vertices[0])
                }.Select(edge => edge.Item1.CompareTo(edge.Item2) < 0 ? edge : (edge.Item2, edge.Item1));
        }

        private static IEnumerable<LineString> getTriangleEdgeLines(TriFace triangle, GeometryFactory geomFactory)
        {
            var p1 = new Coordinate(triangle.Vertex1.X, triangle.Vertex1.Y);
            var p2 = new Coordinate(triangle.Vertex2.X, triangle.Vertex2.Y);
            var p3 = new Coordinate(triangle.Vertex3.X, triangle.Vertex3.Y);

            return new[]
            {
                createLineBetween(p1, p2, geomFactory),
                createLineBetween(p2, p3, geomFactory),
                createLineBetween(p3, p1, geomFactory)
            };
        }

        private static Geometry mergeTrianglePolygons(IEnumerable<Polygon> trianglePolygons, GeometryFactory geomFactory)
        {
            var polygons = trianglePolygons.ToList();
            if (polygons.Count == 1)
                return polygons.First();

            // Group them by connectivity / adjacency
            var adjacencyGroups = polygons
                .Select((p, index) => new { Polygon = p, GroupId = index / 2 })
                .GroupBy(x => x.GroupId)
                .Select(g => g.Select(x => x.Polygon).ToList())
                .ToList();

            // Union each small group into one polygon
            var units = new List<Geometry>();
            foreach (var group in adjacencyGroups)
            {
                var merged = geomFactory.BuildGeometry(group).Union();
                units.Add(merged);
            }

            // Finally union all merged units
            return UnaryUnionOp.Union(units);
        }

        private static LineString createLineBetween(Coordinate start, Coordinate end, GeometryFactory geomFactory)
        {
            var coords = new[] { start, end };
            return new LineString(coords);
        }

        public static Geometry PolygonizeStrTree1(STRtree<TriFace> strTree, Envelope fullEnvelope, GeometryFactory geomFactory)
        {
            var polygons = new List<Polygon>();                                                                             // go from tree to polygon            
            var treeTriangles = strTree.Query(fullEnvelope);
            var trianglesList = new List<TriFace>();
            trianglesList.AddRange(treeTriangles);

            if (trianglesList.Count == 0)
            {
                AppContext.ShowError(ResourceTool.GetString("kNoTrianglesFoundInTheTreeReturningEmptyMultipolygon"));
                return geomFactory.CreateMultiPolygon();
            }

            foreach (var triFace in trianglesList)
            {
                Polygon triPoly = triFace.GetPolygon();

                var singleTriangles = triPoly.NumInteriorRings;

                if (singleTriangles != 0)
                {
                    AppContext.ShowError(ResourceTool.GetString("kTheresPolygonWithTooManyInteriorRings") + triPoly);
                    continue;
                }
                polygons.Add(triPoly);
                AppContext.ShowError(ResourceTool.GetString("VNumInteriorRings") + triPoly);
            }
            if (polygons.Count == 0)
            {
                AppContext.ShowError(ResourceTool.GetString("kNoPolygonsCreatedFromTrianglesReturningEmptyMultipolygon"));
                return geomFactory.CreateMultiPolygon();
            }
            Geometry merged = polygons[0];
            for (int i = 1; i < polygons.Count; i += 1)
            {
                merged = merged.Union(polygons[i]);
            }
            AppContext.ShowError(ResourceTool.GetString("kmergedContainsHole") + merged);

            return merged;
        }

        public static List<Coordinate> getCoordinates(this List<LineString> lines, List<TriFace> tin)
        {
            var coordinates = new List<Coordinate>();
            foreach (var line in lines)
            {
                var coords = line.Coordinates;
                foreach (var c in coords)
                {
                    var z = c.interpolateZ(tin);
                    coordinates.Add(new CoordinateZ(c.X, c.Y, z));
                }
            }
            return coordinates;
        }

        public static List<Coordinate> getCoordinatesFromTin(this List<LineString> lines, List<TriFace> tin)
        {
            var coordinates = new List<Coordinate>();
            foreach (var line in lines)
            {
                var coords = line.Coordinates;
                foreach (var c in coords)
                {
                    var z = c.interpolateZ(tin);
                    coordinates.Add(new CoordinateZ(c.X, c.Y, z));
                }
            }

            return coordinates;
        }

        public static List<Vertex> getVertexList(this List<LineString> lines)
        {
            var tris = new List<Vertex>();
            foreach (var line in lines)
            {
                var coords = line.Coordinates;
                foreach (var c in coords)
                {
                    var vertex = new Vertex(c.X, c.Y);
                    vertex.Z = c.Z;
                    tris.Add(vertex);
                }
            }
            return tris;
        }

        public static List<Vertex> getVertexList(this List<CoordinateZ> coords)
        {
            var tris = new List<Vertex>();
            foreach (var c in coords)
            {
                var vertex = new Vertex(c.X, c.Y);
                vertex.Z = c.Z;
                tris.Add(vertex);
            }
            return tris;
        }

        public static List<Segment> getSegments(this List<LineString> lines)
        {
            List<Segment> segments = new List<Segment>();
            foreach (var line in lines)
            {
                var v1 = new Vertex(line.Coordinates[0].X, line.Coordinates[0].Y);
                v1.Z = line.Coordinates[0].Z;

                var v2 = new Vertex(line.Coordinates[1].X, line.Coordinates[1].Y);
                v2.Z = line.Coordinates[1].Z;
                var s = new Segment(v1, v2);
                segments.Add(s);
            }
            return segments;
        }

        public static List<LineString> getLineStringSegments(this List<LineString> lines)
        {
            List<LineString> segments = new List<LineString>();
            foreach (var line in lines)
            {
                Coordinate a = line.Coordinates[0];
                for (int i = 1; i < line.Coordinates.Length; i += 1)
                {
                    Coordinate b = line.Coordinates[i];
                    segments.Add(new LineString(new[] { a, b }));
                    a = b;
                }
            }
            return segments;
        }

        public static double interpolateZ(this Coordinate p, List<TriFace> tfaces)
        {
            TriFace triFace = tfaces.getPointTriFace(p);
            double retVal = NtsDelaunator.DummyValueForTriangles;
            if (triFace != null)
            {
                retVal = triFace.GetZ(new Point2d(p.X, p.Y));
            }
            return retVal;
        }

        public static Polygon CreateRectangle(Coordinate bottomLeft, Coordinate topRight)
        {
            var coords = new[]
            {
                bottomLeft,
                new Coordinate(topRight.X, bottomLeft.Y),
                topRight,
                new Coordinate(bottomLeft.X, topRight.Y),
                bottomLeft
            }; 
            return new Polygon(new LinearRing(coords));
        }

        public static Geometry GetIntersection(this Polygon rect1, Polygon rect2)
        {
            return rect1.Intersection(rect2);      // returns overlapping polygon
        }

        public static List<Coordinate> getIntersectionPoints(this List<LineString> lines1, List<LineString> lines2)
        { 
            ConcurrentBag<Coordinate> intersectionPoints = new();
            System.Threading.Tasks.Parallel.ForEach(lines1, line1 =>
            {
                foreach (var line2 in lines2)
                {
                    var intersection = line1.Intersection(line2);
                    if (intersection.IsEmpty) continue;
                    Coordinate[] coords = intersection.Coordinates;
                    for (int i = 0; i < coords.Length; i += 1)
                    {
                        Coordinate c = coords[i];
                        intersectionPoints.Add(c);
                    }
                }
            });
            return intersectionPoints.Distinct().ToList();
        }

        public static List<LineString> getLineStrings(this List<TriFace> tris)
        {
            ConcurrentBag<LineString> retVal = new();
            System.Threading.Tasks.Parallel.ForEach(tris, tri =>
            {
                var p1 = new Coordinate(tri.Vertex1.X, tri.Vertex1.Y);
                var p2 = new Coordinate(tri.Vertex2.X, tri.Vertex2.Y);
                var p3 = new Coordinate(tri.Vertex3.X, tri.Vertex3.Y);

                var lineStr1 = new LineString(new[] { p1, p2 }).NormalizeLineString();
                var lineStr2 = new LineString(new[] { p2, p3 }).NormalizeLineString();
                var lineStr3 = new LineString(new[] { p3, p1 }).NormalizeLineString();
                retVal.Add(lineStr1);
                retVal.Add(lineStr2);
                retVal.Add(lineStr3);
            });
            return retVal.Distinct().ToList();

        }

        public static List<LineString> getupdatedLineStrings(this List<LineString> lines, List<Coordinate> coords)
        {
            List<LineString> newLines = new List<LineString>();
            foreach (var l in lines)
            {
                List<Coordinate> coordinates = new List<Coordinate>();
                LineString updatedLinestring;
                foreach (var c in coords)
                {
                    if (pointLiesOnSegment(l, c))
                    {
                        coordinates.Add(c);
                    }
                }

                updatedLinestring = updateLineStringWithNewPoints(l, coordinates);
                newLines.Add(updatedLinestring);
            }
            return newLines;
        }

        private static LineString updateLineStringWithNewPoints(LineString line, List<Coordinate> newPoints)
        {
            newPoints.Sort((first, second) => NTS_Extensions.calculateDistanceSorting(line, first, second));

            var allCoords = new List<Coordinate>(line.Coordinates);

            foreach (var newPoint in newPoints)
            {
                for (int i = 0; i < allCoords.Count - 1; i += 1)
                {
                    var start = allCoords[i];
                    var end = allCoords[i + 1];
                    if (pointLiesOnSegment(start, end, newPoint))
                    {
                        allCoords.Insert(i + 1, newPoint);
                        break; // only one segment will contain this point
                    }
                }
            }

            return new LineString(allCoords.ToArray());
        }

        private static int calculateDistanceSorting(LineString line, Coordinate firstCoord, Coordinate secondCoord)
        {
            var first = new Point(firstCoord);
            var second = new Point(secondCoord);
            double distanceStart = line.StartPoint.Distance(first);
            double distanceEnd = line.StartPoint.Distance(second);
            return distanceStart.CompareTo(distanceEnd);
        }

        private static bool pointLiesOnSegment(Coordinate start, Coordinate end, Coordinate point)
        {
            LineString segment = new LineString(new[] { start, end });
            return segment.Distance(new Point(point)) < NtsDelaunator.Tolerance;
        }
        private static bool pointLiesOnSegment(LineString segment, Coordinate point)
        {
            return segment.Distance(new Point(point)) < NtsDelaunator.Tolerance;
        }
        public static LineString NormalizeLineString(this LineString lineString)
        {
            Coordinate[] pts = lineString.Coordinates;
            Array.Sort(pts, (a, b) => {
                int cmp = a.X.CompareTo(b.X);
                return cmp != 0 ? cmp : a.Y.CompareTo(b.Y);
            });
            return new LineString(pts);
        }
    }
}
