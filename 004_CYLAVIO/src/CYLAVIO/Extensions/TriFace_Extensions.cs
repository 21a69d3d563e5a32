/*
 * Measures, height-samples and locates triangular terrain faces (TriFace), and converts them to
 * and from Teigha drawing entities, NetTopologySuite geometries and Triangle.NET meshes. A common
 * path turns a TriFace list into a Triangle.NET polygon whose vertices carry Z, triangulates it
 * with getMesh or getMeshConvert, and turns the mesh triangles back into TriFaces with
 * getTriListFromMesh. The edge-swap methods take such a mesh and rebuild it with one diagonal
 * replaced, and getVeticesAndSegments supplies vertices and segments from a drawing entity for
 * constrained triangulation. The class holds no fields, so calls share no state and need no set
 * order.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using NetTopologySuite.Geometries;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using Polygon = TriangleNet.Geometry.Polygon;
using Surface = Teigha.DatabaseServices.Surface;
using Vertex = TriangleNet.Geometry.Vertex;

namespace CYLAVIO.Extensions
{
    public static class TriFace_Extensions
    {
        /// <summary>
        /// Sums the 3D area of every face through getArea; a null or empty list gives 0 instead of
        /// throwing.
        /// </summary>
        public static double getTotalArea(this List<TriFace> faces)
        {

            if (faces == null || faces.Count == 0) return 0;
            double a = 0;
            foreach (TriFace f in faces)
            {
                a += f.getArea();
            }
            return a;
        }

        /// <summary>
        /// Half the length of the cross product of the two edges leaving Vertex1. This is the true
        /// 3D area, so a sloped face measures more than its plan footprint. Example:
        /// (0,0,0),(2,0,0),(0,2,0) gives u=(2,0,0), v=(0,2,0), cross (0,0,4), length 4, area 2.
        /// </summary>
        public static double getArea(this TriFace face)
        {
            Vector3d u = face.Vertex2 - face.Vertex1;
            Vector3d v = face.Vertex3 - face.Vertex1;

            double m = 0.5;

            Vector3d cross = u.CrossProduct(v);

            return m * cross.Length;
        }

        /// <summary>
        /// Explodes the mesh into its Face entities, turns each into a surface while erasing the
        /// face, then merges the surfaces into one by joining them in order. A null mesh throws
        /// with a localized message.
        /// </summary>
        public static Surface ToSurface(this PolyFaceMesh mesh)
        {
            if (mesh == null)
                throw new Exception(AddinResources.getResource("文本_错误_遇null"));

            DBObjectCollection faceCollecton = new DBObjectCollection();
            mesh.Explode(faceCollecton);
            // Select is lazy, so each face is converted and erased only when Aggregate below pulls
            // it, interleaved with the joins.
            var surfaces = faceCollecton.Cast<Face>().Select(face =>
            {
                var surface = face.NurbSurface();
                face.Erase();
                return surface;
            });

            // Folds left to right: each step joins the running surface with the next one and
            // erases the next one. When the join returns null the running surface is kept
            // unchanged. A single face is returned with no join at all, and an empty face set
            // makes Aggregate throw.
            return surfaces.Aggregate((surface1, surface2) =>
            {
                var surface = surface1.JointSurface(surface2);
                surface2.Erase();
                if (surface == null)
                    return surface1;
                surface1.Erase();
                return surface;
            });
        }



        /// <summary>
        /// Builds one TriFace per geometry from its first three coordinates, with Z taken from each
        /// coordinate. Every geometry must hold at least four coordinates or the indexing throws; a
        /// closed triangle ring meets this by repeating its first point as its last.
        /// </summary>
        public static List<TriFace> getTryFaceList(this GeometryCollection mesh)
        {
            List<TriFace> tris = new List<TriFace>();
            foreach (var face in mesh)
            {
                Point3d t1 = new Point3d();
                Point3d t2 = new Point3d();
                Point3d t3 = new Point3d();
                Point3d t4 = new Point3d();
                t1 = new Point3d(face.Coordinates[0].X, face.Coordinates[0].Y, face.Coordinates[0].Z);

                t2 = new Point3d(face.Coordinates[1].X, face.Coordinates[1].Y, face.Coordinates[1].Z);

                t3 = new Point3d(face.Coordinates[2].X, face.Coordinates[2].Y, face.Coordinates[2].Z);

                t4 = new Point3d(face.Coordinates[3].X, face.Coordinates[3].Y, face.Coordinates[3].Z);

                TriFace f = new TriFace(t1, t2, t3);

                tris.Add(f);
            
            }
            return tris;
        }
        /// <summary>
        /// Turns every Triangle.NET triangle into a TriFace, reading its three corners in vertex
        /// order 0, 1, 2 together with their Z values.
        /// </summary>
        public static List<TriFace> getTriListFromMesh(IMesh mesh)
        {
            List<TriFace> tris = new List<TriFace>();
            foreach (var face in mesh.Triangles)
            {
                var v1 = face.GetVertex(0);
                var v2 = face.GetVertex(1);
                var v3 = face.GetVertex(2);
                Point3d t1 = new Point3d();
                Point3d t2 = new Point3d();
                Point3d t3 = new Point3d();

                t1 = new Point3d(v1.X, v1.Y, v1.Z);

                t2 = new Point3d(v2.X, v2.Y, v2.Z);
                t3 = new Point3d(v3.X, v3.Y, v3.Z);

                // A triangle is skipped when any corner has Z exactly 0, so a real elevation of
                // zero also drops every triangle touching that corner.
                if (t1.Z != 0 && t2.Z != 0 && t3.Z != 0)
                {
                    TriFace f = new TriFace(t1, t2, t3);
                    tris.Add(f);
                }
            }
            return tris;
        }
        /// <summary>
        /// Interpolates the plane height at p with barycentric weights from dot products of the
        /// plan edge vectors: u weights Vertex2, v weights Vertex3 and w = 1-u-v weights Vertex1. A
        /// point outside the triangle extrapolates along the same plane. Example: corners
        /// (0,0,0),(1,0,10),(0,1,20) and p=(0.25,0.25) give d=1, u=0.25, v=0.25, w=0.5, so z = 0 +
        /// 2.5 + 5 = 7.5.
        /// </summary>
        public static double getZ(this TriFace tri, Point2d p)
        {
            Point3d p1 = tri.Vertex1;
            Point3d p2 = tri.Vertex2;
            Point3d p3 = tri.Vertex3;
            double z = 0;

            Coordinate v0 = new Coordinate(p2.X - p1.X, p2.Y - p1.Y);
            Coordinate v1 = new Coordinate(p3.X - p1.X, p3.Y - p1.Y);
            Coordinate v2 = new Coordinate(p.X - p1.X, p.Y - p1.Y);

            double dot00 = v0.X * v0.X + v0.Y * v0.Y;
            double dot01 = v0.X * v1.X + v0.Y * v1.Y;
            double dot11 = v1.X * v1.X + v1.Y * v1.Y;
            double dot20 = v2.X * v0.X + v2.Y * v0.Y;
            double dot21 = v2.X * v1.X + v2.Y * v1.Y;

            // d is zero when the three corners are collinear in plan, and the divisions then give
            // a result that is not a finite number.
            double d = dot00 * dot11 - dot01 * dot01;
            double u = (dot11 * dot20 - dot01 * dot21) / d;
            double v = (dot00 * dot21 - dot01 * dot20) / d;
            double w = 1.0f - u - v;

            z = w * p1.Z + u * p2.Z + v * p3.Z;
            return z;
        }

        /// <summary>
        /// Returns the absolute plan area of the three points by the shoelace formula; Z is not
        /// used. Example: (0,0),(2,0),(0,2) gives 0 + 2*2 + 0 = 4, halved to 2.
        /// </summary>
        private static double getZ(Point3d p0, Point3d p1, Point3d p2)
        {
            return Math.Abs((p0.X * (p1.Y - p2.Y) + p1.X * (p2.Y - p0.Y) + p2.X * (p0.Y - p1.Y)) / 2.0);
        }

        /// <summary>
        /// Plan-view barycentric interpolation of the face's height at p, written with a
        /// determinant instead of dot products; it returns the same value as getZ for any triangle
        /// that passes the size check.
        /// </summary>
        public static double GetZ(this TriFace tri, Point2d p)
        {
            Point3d p1 = tri.Vertex1;
            Point3d p2 = tri.Vertex2;
            Point3d p3 = tri.Vertex3;
            double z = 0;

            var temp = (p2.Y - p3.Y) * (p1.X - p3.X) + (p3.X - p2.X) * (p1.Y - p3.Y);
            // temp is twice the signed plan area, so any triangle with a plan area below 0.5
            // square units, whatever its orientation, returns the plain average of its three
            // corner heights and ignores p.
            if (Math.Abs(temp) < 1)
            {
                z = (p1.Z + p2.Z + p3.Z) / 3;

                return z;
            }

            // Example with corners (0,0,0),(1,0,10),(0,1,20): temp = 1, and for p=(0.25,0.25)
            // lambda1 = (-0.25+0.75)/1 = 0.5, lambda2 = 0.25, lambda3 = 0.25, so z = 0 + 2.5 + 5 =
            // 7.5.
            var lambda1 = ((p2.Y - p3.Y) * (p.X - p3.X) + (p3.X - p2.X) * (p.Y - p3.Y)) / temp;
            var lambda2 = ((p3.Y - p1.Y) * (p.X - p3.X) + (p1.X - p3.X) * (p.Y - p3.Y)) / temp;
            var lambda3 = 1 - lambda1 - lambda2;

            z = lambda1 * p1.Z + lambda2 * p2.Z + lambda3 * p3.Z;


            return z;
        }

        /// <summary>
        /// Linear interpolation of height along one axis between (x1,z1) and (x2,z2); x outside
        /// that range extrapolates.
        /// </summary>
        public static double GetZ(double x, double x1, double x2, double z1, double z2)
        {
            double z = double.MaxValue;
            var lambda1 = (x - x1) / (x2 - x1);
            // When x1 equals x2 the ratio is NaN or infinite and z1 is returned. Example: x=5,
            // x1=0, x2=10, z1=100, z2=200 gives lambda 0.5 and z=150.
            if (!Double.IsNaN(lambda1) && !Double.IsInfinity(lambda1))
                z = (z2 - z1) * lambda1 + z1;
            else
                z = z1;
            return z;

        }

        /// <summary>
        /// Returns the first face whose ID matches, or null when none does; the list is scanned
        /// linearly.
        /// </summary>
        public static TriFace getNeibhourById(this List<TriFace> faces, int id)
        {
            return faces.Where(f => f.ID == id).FirstOrDefault();
        }
        /// <summary>
        /// Finds the face lying under a plan point: a cheap bounding-box filter first, then an
        /// exact test on each remaining candidate. Returns the first match in list order, or null
        /// if no face contains the point.
        /// </summary>
        public static TriFace getPointTriFace(this List<TriFace> faces, Point2d pt)
        {
            TriFace ct = null;
            var cp = new Point3d(pt.X, pt.Y, 0);
            // Keeps faces whose Extents3D box contains the point in X and Y, edges included; Z
            // plays no part.
            var cFCs = faces.Where(f =>
            {
                var ext = f.Extents3D;
                var p = ext.MinPoint;
                if (p.X <= pt.X)
                {
                    ext = f.Extents3D;
                    p = ext.MinPoint;
                    if (p.Y <= pt.Y)
                    {
                        ext = f.Extents3D;
                        p = ext.MaxPoint;
                        if (p.X >= pt.X)
                        {
                            ext = f.Extents3D;
                            p = ext.MaxPoint;
                            return p.Y >= pt.Y;
                        }
                    }
                }
                return false;
            }).ToList();
            foreach (var cFC in cFCs)
            {
                var p1 = new Point2d(cFC.Vertex1.X, cFC.Vertex1.Y);
                var p2 = new Point2d(cFC.Vertex2.X, cFC.Vertex2.Y);
                var p3 = new Point2d(cFC.Vertex3.X, cFC.Vertex3.Y);
                // Each corner is inserted at index 0, so the polyline holds them in reverse order,
                // which leaves a closed triangle's shape unchanged.
                Polyline ply = new Polyline();
                ply.AddVertexAt(0, new Point2d(p1.X, p1.Y), 0, 0, 0);
                ply.AddVertexAt(0, new Point2d(p2.X, p2.Y), 0, 0, 0);
                ply.AddVertexAt(0, new Point2d(p3.X, p3.Y), 0, 0, 0);
                ply.Closed = true;
                using (ply)
                {
                    using (var face = cFC.toFace())
                    {
                        // A point inside, or within 1e-8 of the outline, is accepted, so a point
                        // on an edge shared by two faces goes to whichever comes first in the
                        // list.
                        if (ply.IsPointInside(new Point2d(cp.X, cp.Y)) || ply.GetDistanceToPoint(cp) <= 1e-8)
                        {
                            ct = cFC;
                            break;
                        }
                    }
                }
            }
            return ct;
        }

        /// <summary>
        /// Runs the same search as the Point2d overload using the X and Y of an NTS Coordinate; the
        /// coordinate's Z is ignored.
        /// </summary>
        public static TriFace getPointTriFace(this List<TriFace> faces, Coordinate pt)
        {
            TriFace ct = null;
            var cp = new Point3d(pt.X, pt.Y, 0);
            var cFCs = faces.Where(f =>
            {
                var ext = f.Extents3D;
                var p = ext.MinPoint;
                if (p.X <= pt.X)
                {
                    ext = f.Extents3D;
                    p = ext.MinPoint;
                    if (p.Y <= pt.Y)
                    {
                        ext = f.Extents3D;
                        p = ext.MaxPoint;
                        if (p.X >= pt.X)
                        {
                            ext = f.Extents3D;
                            p = ext.MaxPoint;
                            return p.Y >= pt.Y;
                        }
                    }
                }
                return false;
            }).ToList();
            foreach (var cFC in cFCs)
            {
                var p1 = new Point2d(cFC.Vertex1.X, cFC.Vertex1.Y);
                var p2 = new Point2d(cFC.Vertex2.X, cFC.Vertex2.Y);
                var p3 = new Point2d(cFC.Vertex3.X, cFC.Vertex3.Y);

                Polyline ply = new Polyline();
                ply.AddVertexAt(0, new Point2d(p1.X, p1.Y), 0, 0, 0);
                ply.AddVertexAt(0, new Point2d(p2.X, p2.Y), 0, 0, 0);
                ply.AddVertexAt(0, new Point2d(p3.X, p3.Y), 0, 0, 0);
                ply.Closed = true;
                using (ply)
                {
                    using (var face = cFC.toFace())
                    {
                        if (ply.IsPointInside(new Point2d(cp.X, cp.Y)) || ply.GetDistanceToPoint(cp) <= 1e-8)
                        {
                            ct = cFC;
                            break;
                        }
                    }
                }
            }
            return ct;
        }
        /// <summary>
        /// True only when the triangle's outline crosses the boundary. A triangle wholly inside or
        /// outside it returns false.
        /// </summary>
        public static bool doesIntersect(this TriFace cFC, Polyline boundary)
        {
            bool ct = true;
            Polyline ply = new Polyline();
            ply.AddVertexAt(0, new Point2d(cFC.Vertex1.X, cFC.Vertex1.Y), 0, 0, 0);
            ply.AddVertexAt(0, new Point2d(cFC.Vertex2.X, cFC.Vertex2.Y), 0, 0, 0);
            ply.AddVertexAt(0, new Point2d(cFC.Vertex3.X, cFC.Vertex3.Y), 0, 0, 0);
            ply.Closed = true;
            using (ply)
            {
                var plist = new Point3dCollection();
                // OnBothOperands keeps only points lying on both real outlines, not on their
                // extensions. A boundary that just touches a triangle corner still yields a point
                // and so returns true.
                ply.IntersectWith(boundary, Intersect.OnBothOperands, plist, System.IntPtr.Zero, System.IntPtr.Zero);
                ct = plist.Count > 0;
            }
            return ct;

        }
        /// <summary>
        /// Averages the three corners in 3D. Example: (0,0,0),(3,0,0),(0,3,6) gives (1,1,2).
        /// </summary>
        public static Point3d getfaceCentroid(this TriFace fc)
        {
            var p1 = fc.Vertex1;
            var p2 = fc.Vertex2;
            var p3 = fc.Vertex3;
            return ((p1 + p2.GetAsVector()) + p3.GetAsVector()) / 3.0;
        }

        /// <summary>
        /// The lowest corner of all faces; an empty list throws.
        /// </summary>
        public static double getMinZ(this List<TriFace> faces)
        {
            var ct = new List<double>();
            foreach (var face in faces)
            {
                // Takes each face's lowest corner first; the overall minimum of those is the
                // result.
                ct.Add(Math.Min(face.Vertex1.Z, Math.Min(face.Vertex2.Z, face.Vertex3.Z)));
            }
            return ct.Min();
        }
        /// <summary>
        /// The highest corner of all faces; an empty list throws.
        /// </summary>
        public static double getMaxZ(this List<TriFace> faces)
        {
            var cts = new List<double>();

            foreach (var face in faces)
            {
                // Takes each face's highest corner first; the overall maximum of those is the
                // result.
                cts.Add(Math.Max(face.Vertex1.Z, Math.Max(face.Vertex2.Z, face.Vertex3.Z)));

            }

            return cts.Max();
        }

        /// <summary>
        /// Builds a Triangle.NET polygon from every face's corners and edges, with Z copied onto
        /// the vertices, and triangulates it. The polygon is returned too, so callers can reuse the
        /// same constraints.
        /// </summary>
        public static (IMesh mesh, Polygon poly) getMesh(this List<TriFace> faces)
        {

            Polygon polygon = new Polygon();

            var vs = faces.getUniquePoints();

            foreach (var face in faces)
            {

                Vertex v1, v2, v3;
                Segment s1, s2, s3;

                v1 = new Vertex(face.Vertex1.X, face.Vertex1.Y);
                v1.Z = face.Vertex1.Z;

                v2 = new Vertex(face.Vertex2.X, face.Vertex2.Y);
                v2.Z = face.Vertex2.Z;

                v3 = new Vertex(face.Vertex3.X, face.Vertex3.Y);
                v3.Z = face.Vertex3.Z;

                // Corners and edges shared by neighbouring faces are added once for each face that
                // owns them.
                polygon.Add(v1);
                polygon.Add(v2);
                polygon.Add(v3);
                s1 = new Segment(v1, v2);
                s2 = new Segment(v2, v3);
                s3 = new Segment(v3, v1);
                // Passing true also adds the segment's end points to the polygon's point list.
                polygon.Add(s1, true);
                polygon.Add(s2, true);
                polygon.Add(s3, true);
            }
            // ConformingDelaunay lets the triangulator split constraint edges so the triangles
            // stay Delaunay; Convex triangulates the whole convex hull, so gaps and concave bays
            // between the input faces get filled.
            var oc = new ConstraintOptions();
            oc.ConformingDelaunay = true;
            oc.Convex = true;
            var conf = oc;
            var qual = new QualityOptions();
            var mesh = polygon.Triangulate(conf, qual) ;

            return (mesh, polygon);
        }



        /// <summary>
        /// Same polygon and options as getMesh, but a failing triangulation yields a null mesh
        /// beside the filled polygon rather than an exception.
        /// </summary>
        public static (IMesh mesh, Polygon poly) getMeshConvert(this List<TriFace> faces)
        {

            var polygon = new Polygon();
            var ds = faces.getUniquePoints();
            foreach (var face in faces)
            {

                Vertex v1, v2, v3;
                Segment s1, s2, s3;

                v1 = new Vertex(face.Vertex1.X, face.Vertex1.Y);
                v1.Z = face.Vertex1.Z;

                v2 = new Vertex(face.Vertex2.X, face.Vertex2.Y);
                v2.Z = face.Vertex2.Z;

                v3 = new Vertex(face.Vertex3.X, face.Vertex3.Y);
                v3.Z = face.Vertex3.Z;

                polygon.Add(v1);
                polygon.Add(v2);
                polygon.Add(v3);
                s1 = new Segment(v1, v2);
                s2 = new Segment(v2, v3);
                s3 = new Segment(v3, v1);
                polygon.Add(s1, true);
                polygon.Add(s2, true);
                polygon.Add(s3, true);
            }
            var oc = new ConstraintOptions();
            oc.ConformingDelaunay = true;
            oc.Convex = true;

            var conf = oc;
            var qual = new QualityOptions();
            IMesh ct = null;
            try
            {
                ct = polygon.Triangulate(conf, qual);
            }
            catch (Exception)
            {

                ct = null;
            }

            return (ct, polygon);
        }

        /// <summary>
        /// Reads a drawing entity in its own transaction on the working database and returns plan
        /// vertices carrying Z plus one segment per straight span. Lines, lightweight polylines and
        /// 3D polylines are handled; any other entity type gives two empty lists.
        /// </summary>
        public static (List<Vertex> vertics, List<Segment> segments) getVeticesAndSegments(this ObjectId id)
        {
            List<Vertex> vertics = new List<Vertex>();
            List<Segment> segments = new List<Segment>();
            var db = HostApplicationServices.WorkingDatabase;
            using (var tr = db.TransactionManager.StartTransaction())
            {
                var entity = tr.GetObject(id, OpenMode.ForRead) as Entity;
                switch (entity)
                {
                    case Line line:
                        
                        Vertex v1, v2;
                        Segment se;
                        v1 = new Vertex(line.StartPoint.X, line.StartPoint.Y);
                        v1.Z = line.StartPoint.Z;

                        vertics.Add(v1);
                        v2 = new Vertex(line.EndPoint.X, line.EndPoint.Y);
                        v2.Z = line.EndPoint.Z;
                        vertics.Add(v2);
                        se = new Segment(v1, v2);
                        segments.Add(se);
                        break;
                    case Polyline polyline:
                       
                        // Pairs vertex i-1 with vertex i, so a polyline with n vertices gives n-1
                        // segments; a closed polyline's last-to-first span is not included, and
                        // arc bulges are taken as straight chords.
                        for (int i = 1; i < polyline.NumberOfVertices; i += 1)
                        {
                            var pp1 = polyline.GetPoint3dAt(i - 1);
                            var pp2 = polyline.GetPoint3dAt(i);

                            var ppp1 = new Vertex(pp1.X, pp1.Y);
                            ppp1.Z = pp1.Z;
                            // Each span makes new Vertex objects, so an inner vertex appears twice
                            // in the list, once per neighbouring span.
                            vertics.Add(ppp1);
                            var ppp2 = new Vertex(pp2.X, pp2.Y);
                            ppp2.Z = pp2.Z;
                            vertics.Add(ppp2);
                            var se2 = new Segment(ppp1, ppp2);
                            segments.Add(se2);
                        }
                        break;
                    case Polyline3d polyline3d:

                        Point3dCollection points = polyline3d.Points();
                        for (int i = 1; i < points.Count; i += 1)
                        {
                            var pp1 = points[i - 1];
                            var pp2 = points[i];
                            var ppp1 = new Vertex(pp1.X, pp1.Y);
                            ppp1.Z = pp1.Z;
                            vertics.Add(ppp1);
                            var ppp2 = new Vertex(pp2.X, pp2.Y);
                            ppp2.Z = pp2.Z;
                            vertics.Add(ppp2);
                            var se2 = new Segment(ppp1, ppp2);
                            segments.Add(se2);
                        }
                        break;
                    default:
                        break;
                }
                // Nothing is modified, so committing only ends the read transaction.
                tr.Commit();
            }
            return (vertics, segments);

        }
       

        /// <summary>
        /// Triangulates only the given segments with default options; the incoming mesh does not
        /// take part in the result. On failure it shows a localized message box and returns null.
        /// </summary>
        public static IMesh AddSegmentsToMesh(IMesh mesh,List<Segment> segments)
        {
            Polygon polygon = new Polygon();
            foreach(var seg in segments)
            {
                polygon.Add(seg.GetVertex(0));
                polygon.Add(seg.GetVertex(1));
                polygon.Add(seg, true);
            }
            IMesh ret = null;
            try
            {
                ret = polygon.Triangulate();
            }
            catch (Exception)
            {
                ret = null;
                MessageBox.Show(AddinResources.getResource("文本_错误_连接过近"));
            }
            return ret;
        }

        public static IMesh SwapEdgeNew(IMesh mesh, Polygon geometry, Vertex point1, Vertex point2)
        {
            var newMesh = mesh;
            // Looks up the mesh edge joining point1 and point2 in either direction, indexing
            // Vertices by each edge end's number, so that number has to equal the vertex's
            // position in the collection.
            Edge edge = newMesh.Edges.FirstOrDefault(e =>
                 (newMesh.Vertices.ElementAt(e.P0) == point1 && newMesh.Vertices.ElementAt(e.P1) == point2) ||
                 (newMesh.Vertices.ElementAt(e.P0) == point2 && newMesh.Vertices.ElementAt(e.P1) == point1)
            );

            if (edge == null)
            {
                MessageBox.Show(AddinResources.getResource("文本_错误_交换失败"));
                return null;
            }

            // Collects the triangles holding both edge ends by vertex ID. An inner edge has
            // exactly two; a hull edge has one, which ends the swap with a message and null.
            var relatedTriangles = newMesh.Triangles.Where(t =>
                 Enumerable.Range(0, 3).Any(i => t.GetVertex(i).ID == edge.P0) && Enumerable.Range(0, 3).Any(i => t.GetVertex(i).ID == edge.P1)
             ).ToList();

            if (relatedTriangles.Count != 2)
            {
                MessageBox.Show(AddinResources.getResource("文本_错误_不足两个或两个以上"));
                return null;
            }

            var face1 = relatedTriangles[0];
            var face2 = relatedTriangles[1];
            var otherPoints1 = newMesh.Vertices.ElementAt(edge.P0);
            var otherPoints2 = newMesh.Vertices.ElementAt(edge.P1);
            var tps = new Vertex[]
            {face1.GetVertex(0),face1.GetVertex(1),face1.GetVertex(2)};
            var tps2 = new Vertex[]
          {face2.GetVertex(0),face2.GetVertex(1),face2.GetVertex(2)};
            // The corner of each triangle that is neither point1 nor point2 is the vertex opposite
            // the shared edge.
            var vbg = tps.FirstOrDefault(p => p != point1 && p != point2);
            var vbg2 = tps2.FirstOrDefault(p => p != point1 && p != point2);

            Polygon polygon = new Polygon();
            foreach (var vertex in newMesh.Vertices)
            {
                polygon.Add(vertex);
            }

            // Every other triangle keeps its three edges as constraints, so only the quadrilateral
            // formed by the two chosen triangles can change.
            foreach (var triangle in newMesh.Triangles)
            {
                if (triangle.ID != face1.ID && triangle.ID != face2.ID)
                {
                    polygon.Add(triangle.GetSegment(0), true);
                    polygon.Add(triangle.GetSegment(1), true);
                    polygon.Add(triangle.GetSegment(2), true);
                }
            }

            var vba = newMesh.Vertices.ElementAt(vbg.ID);
            var vba2 = newMesh.Vertices.ElementAt(vbg2.ID);
            // Forcing the diagonal between the two opposite vertices flips the edge. Example:
            // triangles ABC and ACD share A-C; the opposite vertices are B and D, so the new mesh
            // holds ABD and BCD.
            polygon.Add(new Segment(vba, vba2), true);

            // A failing triangulation returns null here with no message.
            IMesh ret = null;
            try
            {
                ret = polygon.Triangulate();
            }
            catch (Exception)
            {
                ret = null;
            }

            return ret;
        }



        /// <summary>
        /// Flips the edge point1-point2 like SwapEdgeNew, but matches vertices by plan position,
        /// rebuilds constraints from every mesh edge, and throws instead of showing a message when
        /// the edge or its two triangles are missing.
        /// </summary>
        public static IMesh SwapEdge(IMesh mesh, TriangleNet.Geometry.Vertex point1, TriangleNet.Geometry.Vertex point2)
        {
            var newMesh = mesh;
            // Keeps the first vertex found at each (X,Y), so vertices stacked at the same plan
            // position collapse to one canonical vertex that is then compared with point1 and
            // point2.
            var vtx = newMesh.Vertices.GroupBy(v => (v.X, v.Y)).Select(g => g.First()).ToList();
            var vtxMap = vtx.ToDictionary(v => (v.X, v.Y), v => v);
            TriangleNet.Geometry.Edge edge = newMesh.Edges.FirstOrDefault(e =>
                 (vtxMap[(newMesh.Vertices.ElementAt(e.P0).X, newMesh.Vertices.ElementAt(e.P0).Y)] == point1 && vtxMap[(newMesh.Vertices.ElementAt(e.P1).X, newMesh.Vertices.ElementAt(e.P1).Y)] == point2) ||
                 (vtxMap[(newMesh.Vertices.ElementAt(e.P0).X, newMesh.Vertices.ElementAt(e.P0).Y)] == point2 && vtxMap[(newMesh.Vertices.ElementAt(e.P1).X, newMesh.Vertices.ElementAt(e.P1).Y)] == point1)
            );

            if (edge == null)
            {
                throw new Exception(AddinResources.getResource("文本_错误_交换失败"));
            }

            var relatedTriangles = newMesh.Triangles.Where(t =>
                 Enumerable.Range(0, 3).Any(i => t.GetVertex(i).ID == edge.P0) && Enumerable.Range(0, 3).Any(i => t.GetVertex(i).ID == edge.P1)
             ).ToList();

            if (relatedTriangles.Count != 2)
            {
                throw new Exception(AddinResources.getResource("文本_错误_不足两个或两个以上"));
            }

            var face1 = relatedTriangles[0];
            var face2 = relatedTriangles[1];
            var otherPoints1 = newMesh.Vertices.ElementAt(edge.P0);
           var otherPoints2 = newMesh.Vertices.ElementAt(edge.P1);
            var tps1 = new TriangleNet.Geometry.Vertex[]
             {
                face1.GetVertex(0),
                face1.GetVertex(1),
                face1.GetVertex(2)
             };

            var tps2 = new TriangleNet.Geometry.Vertex[]
            {
                face2.GetVertex(0),
                face2.GetVertex(1),
                face2.GetVertex(2)
            };

            // Here the opposite corners are found by comparing with the mesh's own edge ends
            // rather than with the arguments.
            var vbg1 = tps1.First(p => p != otherPoints1 && p != otherPoints2);
            var vbg2 = tps2.First(p => p != otherPoints1 && p != otherPoints2);

            Polygon polygon = new Polygon();
            foreach (var vertex in newMesh.Vertices)
            {
                polygon.Add(vertex);
            }
            // ConcurrentBag collects segments from the parallel loop without locking; its order,
            // and so the order segments reach the polygon, can differ between runs.
            ConcurrentBag<Segment> ss = new ConcurrentBag<Segment>();
            Parallel.ForEach(newMesh.Edges, currentEdge =>
            {
                var start = vtxMap.Values.FirstOrDefault(v => v.X == newMesh.Vertices.ElementAt(currentEdge.P0).X && v.Y == newMesh.Vertices.ElementAt(currentEdge.P0).Y);
                var end = vtxMap.Values.FirstOrDefault(v => v.X == newMesh.Vertices.ElementAt(currentEdge.P1).X && v.Y == newMesh.Vertices.ElementAt(currentEdge.P1).Y);

                // Every edge except the one being swapped becomes a constraint, mapped onto
                // canonical vertices so duplicates at one position share ends.
                if (start != null && end != null &&
                    !((start == otherPoints1 && end == otherPoints2) || (start == otherPoints2 && end == otherPoints1)))
                {
                    ss.Add(new Segment(start, end));
                }
            });

            foreach (var item in ss)
            {
                polygon.Add(item, true);
            }
            var vba1 = newMesh.Vertices.ElementAt(vbg1.ID);
            var vba2 = newMesh.Vertices.ElementAt(vbg2.ID);
            // The new diagonal between the two opposite corners replaces the removed edge.
            polygon.Add(new Segment(vba1, vba2), true);
            // Unlike SwapEdgeNew this uses conforming and convex options, and a triangulation
            // failure propagates to the caller.
            var conf = new ConstraintOptions { ConformingDelaunay = true, Convex = true };
            conf.SegmentSplitting = 3;

            return polygon.Triangulate(conf);
        }


        /// <summary>
        /// Adds a constraint segment to the polygon only the first time an unordered vertex pair is
        /// seen, recording the pair in the shared set.
        /// </summary>
        private static void AddEdgeWithSortedKey(HashSet<Tuple<Vertex, Vertex>> edges, Polygon polygon, Vertex parentVertex, Vertex currentVertex)
        {
            // Ordering the pair by vertex ID makes A-B and B-A the same key, so an edge shared by
            // two triangles is added once.
            var key = parentVertex.ID < currentVertex.ID ? Tuple.Create(parentVertex, currentVertex) : Tuple.Create(currentVertex, parentVertex);

            if (!edges.Contains(key))
            {
                polygon.Add(new Segment(parentVertex, currentVertex), true);
                edges.Add(key);
            }
        }
    }
}
