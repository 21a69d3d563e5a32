/*
 * Represents one triangle of a TIN as three 3D vertices plus values derived from them when it is
 * built: centroid, lowest, highest and mean height, plan-view area and extents. Triangles are
 * built from drawing Face entities, raster TiffPoints or raw points, and can be turned back into
 * Face entities, NetTopologySuite polygons or TriangleNet vertices. Containment, envelope, edge
 * tests and polyline intersections work in plan view on X and Y only, while InterpolateZ reads
 * heights off the plane through the vertices. Derived values are stored rather than computed on
 * demand, so only the constructors and addZFactor refresh them. The splitting helpers return new
 * triangles around an inserted point and leave this one unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using NetTopologySuite.Features;
using NetTopologySuite.Geometries;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using TriangleNet.Geometry;
using CYLAVIO.Models.Raster;

namespace CYLAVIO.Models.Topography
{
    public class TriFace
    {
        /// <summary>
        /// Plan-view outline cached by GetPolygon on its first call; it is built from X and Y only,
        /// so later Z shifts leave it valid, but setP1 through setP3 do not rebuild it.
        /// </summary>
        private NetTopologySuite.Geometries.Polygon polygon;

        /// <summary>
        /// XY bounding box cached by GetEnvelope on its first call; it has the same lifetime as the
        /// cached polygon.
        /// </summary>
        private NetTopologySuite.Geometries.Envelope envelope;

        /// <summary>
        /// One factory with the default precision model, shared by all instances for GetPolygon;
        /// ToPolygon builds its own factory instead.
        /// </summary>
        private static readonly NetTopologySuite.Geometries.GeometryFactory geometryFactory =
            new NetTopologySuite.Geometries.GeometryFactory();

        public TriFace()
        {
            this.nIDs = new System.Collections.Generic.List<int>();
        }

        /// <summary>
        /// Raises every vertex by tol before deriving the other values. A call with one argument
        /// binds to the overload without the optional parameter, so this one runs only when tol is
        /// passed. Extents3D is read from the entity, so its Z range is that of the unshifted
        /// vertices.
        /// </summary>
        public TriFace(Teigha.DatabaseServices.Face fc, double tol = 0.0)
        {
            this.nIDs = new System.Collections.Generic.List<int>();
            this.Vertex1 = fc.GetVertexAt((short)0);
            this.Vertex2 = fc.GetVertexAt((short)1);
            this.Vertex3 = fc.GetVertexAt((short)2);
            this.Vertex1 = new Teigha.Geometry.Point3d(this.Vertex1.X, this.Vertex1.Y, this.Vertex1.Z + tol);
            this.Vertex2 = new Teigha.Geometry.Point3d(this.Vertex2.X, this.Vertex2.Y, this.Vertex2.Z + tol);
            this.Vertex3 = new Teigha.Geometry.Point3d(this.Vertex3.X, this.Vertex3.Y, this.Vertex3.Z + tol);
            // A point plus two vectors gives the vertex sum as a point, and dividing by 3 gives
            // the mean; (0,0,0), (3,0,3) and (0,3,6) give (1,1,3).
            this.Centroid = (this.Vertex1 + this.Vertex2.GetAsVector() + this.Vertex3.GetAsVector()) / 3.0;
            this.Centroid2D = new Teigha.Geometry.Point2d(this.Centroid.X, this.Centroid.Y);
            this.Extents3D = fc.GeometricExtents;
            this.minZ = Math.Min(Math.Min(this.Vertex1.Z, this.Vertex2.Z), this.Vertex3.Z);
            this.maxZ = Math.Max(Math.Max(this.Vertex1.Z, this.Vertex2.Z), this.Vertex3.Z);
            this.meanZ = (this.Vertex1.Z + this.Vertex2.Z + this.Vertex3.Z) / 3.0;
            // Shoelace formula on X and Y, where the absolute value makes the area independent of
            // winding; for (0,0), (4,0), (0,3) it gives |0*(0-3) + 4*(3-0) + 0*(0-0)| * 0.5 = 6.
            this.Area2D = Math.Abs(
                this.Vertex1.X * (this.Vertex2.Y - this.Vertex3.Y) +
                this.Vertex2.X * (this.Vertex3.Y - this.Vertex1.Y) +
                this.Vertex3.X * (this.Vertex1.Y - this.Vertex2.Y)) * 0.5;
        }

        /// <summary>
        /// Same derivation as the tolerance overload, without any Z shift.
        /// </summary>
        public TriFace(Teigha.DatabaseServices.Face fc)
        {
            this.nIDs = new System.Collections.Generic.List<int>();
            this.Vertex1 = fc.GetVertexAt((short)0);
            this.Vertex2 = fc.GetVertexAt((short)1);
            this.Vertex3 = fc.GetVertexAt((short)2);
            this.Centroid = (this.Vertex1 + this.Vertex2.GetAsVector() + this.Vertex3.GetAsVector()) / 3.0;
            this.Centroid2D = new Teigha.Geometry.Point2d(this.Centroid.X, this.Centroid.Y);
            this.Extents3D = fc.GeometricExtents;
            this.minZ = Math.Min(Math.Min(this.Vertex1.Z, this.Vertex2.Z), this.Vertex3.Z);
            this.maxZ = Math.Max(Math.Max(this.Vertex1.Z, this.Vertex2.Z), this.Vertex3.Z);
            this.meanZ = (this.Vertex1.Z + this.Vertex2.Z + this.Vertex3.Z) / 3.0;
            this.Area2D = Math.Abs(
                this.Vertex1.X * (this.Vertex2.Y - this.Vertex3.Y) +
                this.Vertex2.X * (this.Vertex3.Y - this.Vertex1.Y) +
                this.Vertex3.X * (this.Vertex1.Y - this.Vertex2.Y)) * 0.5;
        }

        /// <summary>
        /// Area2D and Extents3D are not set here and keep their default values, as do FaceId and
        /// the indices.
        /// </summary>
        public TriFace(CYLAVIO.Models.Raster.TiffPoint tp1, CYLAVIO.Models.Raster.TiffPoint tp2, CYLAVIO.Models.Raster.TiffPoint tp3)
        {
            this.Vertex1 = this.toPoint3d(tp1);
            this.Vertex2 = this.toPoint3d(tp2);
            this.Vertex3 = this.toPoint3d(tp3);
            this.minZ = Math.Min(Math.Min(this.Vertex1.Z, this.Vertex2.Z), this.Vertex3.Z);
            this.maxZ = Math.Max(Math.Max(this.Vertex1.Z, this.Vertex2.Z), this.Vertex3.Z);
            this.meanZ = (this.Vertex1.Z + this.Vertex2.Z + this.Vertex3.Z) / 3.0;
            this.Centroid = (this.Vertex1 + this.Vertex2.GetAsVector() + this.Vertex3.GetAsVector()) / 3.0;
            this.Centroid2D = new Teigha.Geometry.Point2d(this.Centroid.X, this.Centroid.Y);
            this.nIDs = new System.Collections.Generic.List<int>();
        }

        /// <summary>
        /// Builds a temporary Face only to read its geometric extents and disposes it in finally,
        /// so the entity never reaches a database.
        /// </summary>
        public TriFace(Teigha.Geometry.Point3d p1, Teigha.Geometry.Point3d p2, Teigha.Geometry.Point3d p3)
        {
            this.Vertex1 = p1;
            this.Vertex2 = p2;
            this.Vertex3 = p3;
            this.nIDs = new System.Collections.Generic.List<int>();
            this.Centroid = (p1 + p2.GetAsVector() + p3.GetAsVector()) / 3.0;
            this.Centroid2D = new Teigha.Geometry.Point2d(this.Centroid.X, this.Centroid.Y);
            Teigha.DatabaseServices.Face f = new Teigha.DatabaseServices.Face(
                p1, p2, p3,
                true,
                true,
                true,
                true);
            try
            {
                this.Extents3D = f.GeometricExtents;
            }
            finally
            {
                if (f != null)
                    f.Dispose();
            }
            this.minZ = Math.Min(Math.Min(p1.Z, p2.Z), p3.Z);
            this.maxZ = Math.Max(Math.Max(p1.Z, p2.Z), p3.Z);
            this.meanZ = (p1.Z + p2.Z + p3.Z) / 3.0;
            this.Area2D = Math.Abs(
                p1.X * (p2.Y - p3.Y) +
                p2.X * (p3.Y - p1.Y) +
                p3.X * (p1.Y - p2.Y)) * 0.5;
        }

        /// <summary>
        /// Setting a vertex directly does not refresh the centroid, Z statistics, area, extents or
        /// the cached polygon and envelope.
        /// </summary>
        public Teigha.Geometry.Point3d Vertex1 { get; set; }
        public Teigha.Geometry.Point3d Vertex2 { get; set; }
        public Teigha.Geometry.Point3d Vertex3 { get; set; }
        /// <summary>
        /// Point indices written by setIndices(ConcurrentDictionary), one per vertex in the same
        /// order.
        /// </summary>
        public int Index1 { get; set; }
        public int Index2 { get; set; }
        public int Index3 { get; set; }
        /// <summary>
        /// Neighbour values written by setIndices(string) together with ID; this class stores them
        /// but never reads them back.
        /// </summary>
        public int Neighbor1 { get; set; }
        public int Neighbor2 { get; set; }
        public int Neighbor3 { get; set; }
        public Teigha.DatabaseServices.ObjectId FaceId { get; set; }
        public Teigha.Geometry.Point3d Centroid { get; set; }
        public Teigha.Geometry.Point2d Centroid2D { get; set; }
        public double minZ { get; set; }
        public double maxZ { get; set; }
        public double meanZ { get; set; }
        public int ID { get; set; }
        /// <summary>
        /// Extra IDs that getIDString appends after ID.
        /// </summary>
        public System.Collections.Generic.List<int> nIDs { get; set; }
        public double Area2D { get; set; }
        public Teigha.DatabaseServices.Extents3d Extents3D { get; set; }

        public Teigha.Geometry.Point3d toPoint3d(CYLAVIO.Models.Raster.TiffPoint tp)
        {
            return new Teigha.Geometry.Point3d(
                tp.X,
                tp.Y,
                tp.Z);
        }

        /// <summary>
        /// A TriangleNet vertex is built from X and Y, so the height is copied onto its Z property
        /// in a separate step.
        /// </summary>
        public TriangleNet.Geometry.Vertex toVertex(Teigha.Geometry.Point3d tp)
        {
            TriangleNet.Geometry.Vertex v = new TriangleNet.Geometry.Vertex(
                tp.X, tp.Y);
            v.Z = tp.Z;
            return v;
        }

        public void setP1(Teigha.Geometry.Point3d p)
        {
            this.Vertex1 = p;
        }

        public void setP2(Teigha.Geometry.Point3d p)
        {
            this.Vertex2 = p;
        }

        public void setP3(Teigha.Geometry.Point3d p)
        {
            this.Vertex3 = p;
        }

        /// <summary>
        /// Repeats Vertex3 as the fourth corner, which makes a four-corner Face describe a
        /// triangle. The returned entity is new, is not in a database and is owned by the caller.
        /// </summary>
        public Teigha.DatabaseServices.Face toFace()
        {
            Teigha.DatabaseServices.Face f = new Teigha.DatabaseServices.Face(
                this.Vertex1, this.Vertex2, this.Vertex3, this.Vertex3,
                true,
                true,
                true,
                true);
            return f;
        }

        public NetTopologySuite.Geometries.Polygon GetPolygon()
        {
            // The first call builds the polygon, and later calls return the same instance.
            if (this.polygon == null)
            {
                NetTopologySuite.Geometries.GeometryFactory gf = geometryFactory;
                NetTopologySuite.Geometries.Coordinate[] coords = new NetTopologySuite.Geometries.Coordinate[4];
                coords[0] = new NetTopologySuite.Geometries.Coordinate(this.Vertex1.X, this.Vertex1.Y);
                coords[1] = new NetTopologySuite.Geometries.Coordinate(this.Vertex2.X, this.Vertex2.Y);
                coords[2] = new NetTopologySuite.Geometries.Coordinate(this.Vertex3.X, this.Vertex3.Y);
                // A polygon ring must be closed, so the first coordinate is repeated as the
                // fourth.
                coords[3] = new NetTopologySuite.Geometries.Coordinate(this.Vertex1.X, this.Vertex1.Y);
                this.polygon = gf.CreatePolygon(coords);
            }
            return this.polygon;
        }

        /// <summary>
        /// Barycentric test in plan view, where a point on an edge or a vertex counts as inside.
        /// </summary>
        public bool Contains2D(Teigha.Geometry.Point2d pt)
        {
            Teigha.Geometry.Vector2d a, b, c;
            double d, e, f, g, h, l, m, n;

            a = new Teigha.Geometry.Vector2d(this.Vertex2.X - this.Vertex1.X, this.Vertex2.Y - this.Vertex1.Y);

            b = new Teigha.Geometry.Vector2d(this.Vertex3.X - this.Vertex1.X, this.Vertex3.Y - this.Vertex1.Y);

            c = new Teigha.Geometry.Vector2d(pt.X - this.Vertex1.X, pt.Y - this.Vertex1.Y);

            // d, e and g form the Gram matrix of the two edge vectors. Its determinant l is near
            // zero when the vertices are collinear, and such triangles report no containment.
            d = b.DotProduct(b);
            e = b.DotProduct(a);
            f = b.DotProduct(c);
            g = a.DotProduct(a);
            h = a.DotProduct(c);

            l = d * g - e * e;
            if (Math.Abs(l) < 9.9999999999999998E-13)
                return false;

            // m is the weight along Vertex1 to Vertex3 and n the weight along Vertex1 to Vertex2.
            // For vertices (0,0), (1,0), (0,1) and pt (0.25,0.25): d=1, e=0, f=0.25, g=1, h=0.25,
            // l=1, so m=n=0.25 and m+n=0.5, which returns true.
            m = (g * f - e * h) / l;
            n = (d * h - e * f) / l;
            if (m >= 0.0 && n >= 0.0 && m + n <= 1.0)
                return true;
            return false;
        }

        public NetTopologySuite.Geometries.Envelope GetEnvelope()
        {
            if (this.envelope == null)
            {
                // NetTopologySuite's Envelope takes x1, x2, y1, y2, so the X pair is passed before
                // the Y pair.
                double minX = Math.Min(this.Vertex1.X, Math.Min(this.Vertex2.X, this.Vertex3.X));
                double maxX = Math.Max(this.Vertex1.X, Math.Max(this.Vertex2.X, this.Vertex3.X));
                double minY = Math.Min(this.Vertex1.Y, Math.Min(this.Vertex2.Y, this.Vertex3.Y));
                double maxY = Math.Max(this.Vertex1.Y, Math.Max(this.Vertex2.Y, this.Vertex3.Y));
                this.envelope = new NetTopologySuite.Geometries.Envelope(
                    minX, maxX, minY, maxY);
            }
            return this.envelope;
        }

        /// <summary>
        /// Computed from the current vertices on each call, so it reflects setP1 through setP3 even
        /// when the stored Centroid2D does not.
        /// </summary>
        public Teigha.Geometry.Point2d GetCentroid2D()
        {
            double a, b;
            a = (this.Vertex1.X + this.Vertex2.X + this.Vertex3.X) / 3.0;
            b = (this.Vertex1.Y + this.Vertex2.Y + this.Vertex3.Y) / 3.0;
            return new Teigha.Geometry.Point2d(a, b);
        }

        /// <summary>
        /// Linear interpolation on the plane through the three vertices, using barycentric weights.
        /// A point outside the triangle gets negative weights and an extrapolated height.
        /// </summary>
        public double InterpolateZ(double x, double y)
        {
            double a, b, c, d, e, f, g, h, l, m, n, p, r;
            a = this.Vertex1.X;
            b = this.Vertex1.Y;
            c = this.Vertex1.Z;
            d = this.Vertex2.X;
            e = this.Vertex2.Y;
            f = this.Vertex2.Z;
            g = this.Vertex3.X;
            h = this.Vertex3.Y;
            l = this.Vertex3.Z;

            // m is twice the signed plan area. For a collinear triangle the height of the first
            // vertex is returned instead of dividing by zero.
            m = (e - h) * (a - g) + (g - d) * (b - h);
            if (Math.Abs(m) < 1.0E-12)
                return c;

            // n weights Vertex1, p weights Vertex2 and r weights Vertex3. With (0,0,10), (1,0,20),
            // (0,1,30) and the point (0.5,0): m=1, n=0.5, p=0.5 and r=0, so the result is 15.
            n = ((e - h) * (x - g) + (g - d) * (y - h)) / m;
            p = ((h - b) * (x - g) + (a - g) * (y - h)) / m;
            r = 1.0 - n - p;
            return n * c + p * f + r * l;
        }

        /// <summary>
        /// Unlike GetPolygon, this builds a new polygon with its own floating-precision factory on
        /// every call and caches nothing.
        /// </summary>
        public NetTopologySuite.Geometries.Polygon ToPolygon()
        {
            NetTopologySuite.Geometries.GeometryFactory gf = new NetTopologySuite.Geometries.GeometryFactory(
                new NetTopologySuite.Geometries.PrecisionModel(NetTopologySuite.Geometries.PrecisionModels.Floating));
            NetTopologySuite.Geometries.Coordinate[] coords = new NetTopologySuite.Geometries.Coordinate[4];
            coords[0] = new NetTopologySuite.Geometries.Coordinate(this.Vertex1.X, this.Vertex1.Y);
            coords[1] = new NetTopologySuite.Geometries.Coordinate(this.Vertex2.X, this.Vertex2.Y);
            coords[2] = new NetTopologySuite.Geometries.Coordinate(this.Vertex3.X, this.Vertex3.Y);
            coords[3] = new NetTopologySuite.Geometries.Coordinate(this.Vertex1.X, this.Vertex1.Y);
            return gf.CreatePolygon(gf.CreateLinearRing(coords));
        }

        public System.Collections.Generic.List<Teigha.Geometry.Point3d> toPointList()
        {
            System.Collections.Generic.List<Teigha.Geometry.Point3d> a = new System.Collections.Generic.List<Teigha.Geometry.Point3d>();
            a.Add(this.Vertex1);
            a.Add(this.Vertex2);
            a.Add(this.Vertex3);
            return a;
        }

        /// <summary>
        /// Expects at least four tokens separated by single spaces: ID followed by three
        /// neighbours, with any extra tokens ignored. Fewer tokens throw IndexOutOfRangeException,
        /// and a double space yields an empty token that Convert.ToInt32 rejects with a
        /// FormatException.
        /// </summary>
        public void setIndices(string s)
        {
            string[] a = s.Split(new char[1] { ' ' });
            this.ID = Convert.ToInt32(a[0]);
            this.Neighbor1 = Convert.ToInt32(a[1]);
            this.Neighbor2 = Convert.ToInt32(a[2]);
            this.Neighbor3 = Convert.ToInt32(a[3]);
        }

        public bool isAdjacent(TriFace t1)
        {
            return true;
        }

        /// <summary>
        /// Same plane interpolation as InterpolateZ(x, y), reading only X and Y of point. There is
        /// no collinearity check here, so when a is zero the double divisions give infinity or NaN
        /// instead of throwing.
        /// </summary>
        public double InterpolateZ(NetTopologySuite.Geometries.Coordinate point)
        {
            double a, b, c, d;
            a = (this.Vertex2.Y - this.Vertex3.Y) * (this.Vertex1.X - this.Vertex3.X)
                + (this.Vertex3.X - this.Vertex2.X) * (this.Vertex1.Y - this.Vertex3.Y);
            b = ((this.Vertex2.Y - this.Vertex3.Y) * (point.X - this.Vertex3.X)
                + (this.Vertex3.X - this.Vertex2.X) * (point.Y - this.Vertex3.Y)) / a;
            c = ((this.Vertex3.Y - this.Vertex1.Y) * (point.X - this.Vertex3.X)
                + (this.Vertex1.X - this.Vertex3.X) * (point.Y - this.Vertex3.Y)) / a;
            d = 1.0 - b - c;
            return b * this.Vertex1.Z + c * this.Vertex2.Z + d * this.Vertex3.Z;
        }

        /// <summary>
        /// Joins ID and every nIDs value with no separator; ID 12 with nIDs [3, 45] gives "12345".
        /// </summary>
        public string getIDString()
        {
            int id = this.ID;
            return string.Concat(id.ToString(), "", string.Join<int>("", this.nIDs));
        }

        /// <summary>
        /// Lookup uses exact Point3d equality. If one vertex is missing, the lookup's exception is
        /// passed on to the caller.
        /// </summary>
        public void setIndices(System.Collections.Concurrent.ConcurrentDictionary<Teigha.Geometry.Point3d, int> hs)
        {
            try
            {
                // Indices follow vertex order, so Index1 belongs to Vertex1.
                this.Index1 = hs[this.Vertex1];
                this.Index2 = hs[this.Vertex2];
                this.Index3 = hs[this.Vertex3];
            }
            catch (System.Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Intersects the polyline with the triangle's outline in plan view; the triangle's heights
        /// are not used.
        /// </summary>
        public System.Collections.Generic.List<Teigha.Geometry.Point3d> getIntersections(Teigha.DatabaseServices.Polyline pl)
        {
            System.Collections.Generic.List<Teigha.Geometry.Point3d> result = new System.Collections.Generic.List<Teigha.Geometry.Point3d>();
            // Works on a clone so the caller's polyline keeps its elevation. The using blocks
            // dispose both temporary polylines.
            using (Teigha.DatabaseServices.Polyline flat = pl.Clone() as Teigha.DatabaseServices.Polyline)
            {
                // The new outline lies at elevation 0, so the clone is moved to the same plane for
                // the planar intersection.
                flat.Elevation = 0.0;
                using (Teigha.DatabaseServices.Polyline outline = new Teigha.DatabaseServices.Polyline())
                {
                    outline.AddVertexAt(0, new Teigha.Geometry.Point2d(this.Vertex1.X, this.Vertex1.Y), 0.0, 0.0, 0.0);
                    outline.AddVertexAt(1, new Teigha.Geometry.Point2d(this.Vertex2.X, this.Vertex2.Y), 0.0, 0.0, 0.0);
                    outline.AddVertexAt(2, new Teigha.Geometry.Point2d(this.Vertex3.X, this.Vertex3.Y), 0.0, 0.0, 0.0);
                    outline.Closed = true;
                    Teigha.Geometry.Point3dCollection points = new Teigha.Geometry.Point3dCollection();
                    // OnBothOperands keeps only points that lie on both the polyline and the
                    // triangle's edges, not on extensions of either.
                    flat.IntersectWith(outline, Teigha.DatabaseServices.Intersect.OnBothOperands, points, System.IntPtr.Zero, System.IntPtr.Zero);
                    foreach (Teigha.Geometry.Point3d pt in points)
                    {
                        result.Add(pt);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Shifts all three vertices by d and rebuilds the Z-dependent values. Area2D and the
        /// cached polygon and envelope depend only on X and Y, so they stay valid.
        /// </summary>
        public void addZFactor(double d)
        {
            this.Vertex1 = new Teigha.Geometry.Point3d(this.Vertex1.X, this.Vertex1.Y, this.Vertex1.Z + d);
            this.Vertex2 = new Teigha.Geometry.Point3d(this.Vertex2.X, this.Vertex2.Y, this.Vertex2.Z + d);
            this.Vertex3 = new Teigha.Geometry.Point3d(this.Vertex3.X, this.Vertex3.Y, this.Vertex3.Z + d);
            this.Centroid = (this.Vertex1 + this.Vertex2.GetAsVector() + this.Vertex3.GetAsVector()) / 3.0;
            this.Centroid2D = new Teigha.Geometry.Point2d(this.Centroid.X, this.Centroid.Y);
            // Extents are rebuilt from the vertices rather than from a temporary Face, starting
            // from a zero-size box at Vertex1 and growing it to the other two.
            Teigha.DatabaseServices.Extents3d ext = new Teigha.DatabaseServices.Extents3d(this.Vertex1, this.Vertex1);
            ext.AddPoint(this.Vertex2);
            ext.AddPoint(this.Vertex3);
            this.Extents3D = ext;
            this.minZ = Math.Min(Math.Min(this.Vertex1.Z, this.Vertex2.Z), this.Vertex3.Z);
            this.maxZ = Math.Max(Math.Max(this.Vertex1.Z, this.Vertex2.Z), this.Vertex3.Z);
            this.meanZ = (this.Vertex1.Z + this.Vertex2.Z + this.Vertex3.Z) / 3.0;
        }

        /// <summary>
        /// Fans the triangle into three around p, and each new triangle gets its own extents and
        /// area through the point constructor. This triangle is not changed, and the new ones carry
        /// no IDs, indices or neighbours. For p inside, the three areas sum to Area2D.
        /// </summary>
        public System.Collections.Generic.List<TriFace> insertPoint(Teigha.Geometry.Point3d p)
        {
            System.Collections.Generic.List<TriFace> faces = new System.Collections.Generic.List<TriFace>();
            faces.Add(new TriFace(this.Vertex1, this.Vertex2, p));
            faces.Add(new TriFace(this.Vertex2, this.Vertex3, p));
            faces.Add(new TriFace(this.Vertex3, this.Vertex1, p));
            return faces;
        }

        /// <summary>
        /// Returns two triangles that share the segment from p to pp0, without reading this
        /// triangle's vertices. With the tuple from getCommonEdge passed as (pp1, pp2, pp0) and p
        /// on the edge pp1 to pp2, these two triangles split the triangle at p.
        /// </summary>
        public System.Collections.Generic.List<TriFace> insertPointOnEdge(Teigha.Geometry.Point3d p, Teigha.Geometry.Point3d pp1, Teigha.Geometry.Point3d pp2, Teigha.Geometry.Point3d pp0)
        {
            System.Collections.Generic.List<TriFace> faces = new System.Collections.Generic.List<TriFace>();
            faces.Add(new TriFace(pp1, pp0, p));
            faces.Add(new TriFace(pp2, pp0, p));
            return faces;
        }

        /// <summary>
        /// Uses full 3D distance, so a point with matching X and Y but a different height is not a
        /// vertex.
        /// </summary>
        public bool isVertex(Teigha.Geometry.Point3d p)
        {
            double d1 = p.DistanceTo(this.Vertex1);
            double d2 = p.DistanceTo(this.Vertex2);
            double d3 = p.DistanceTo(this.Vertex3);
            return d1 < 1.0E-6 || d2 < 1.0E-6 || d3 < 1.0E-6;
        }

        /// <summary>
        /// Returns the edge start, the edge end and the opposite vertex. Edges are tried in the
        /// order V1 to V2, then V2 to V3, so a point at a vertex gets the first matching edge. When
        /// neither of those holds, the third edge is returned without being checked.
        /// </summary>
        public (Teigha.Geometry.Point3d, Teigha.Geometry.Point3d, Teigha.Geometry.Point3d) getCommonEdge(Teigha.Geometry.Point3d p)
        {
            bool onEdge1 = IsOnSegment2D(p, this.Vertex1, this.Vertex2);
            bool onEdge2 = IsOnSegment2D(p, this.Vertex2, this.Vertex3);
            bool onEdge3 = IsOnSegment2D(p, this.Vertex3, this.Vertex1);
            if (onEdge1)
                return (this.Vertex1, this.Vertex2, this.Vertex3);
            if (onEdge2)
                return (this.Vertex2, this.Vertex3, this.Vertex1);
            return (this.Vertex3, this.Vertex1, this.Vertex2);
        }

        /// <summary>
        /// Tests collinearity with a 2D cross product against a fixed absolute tolerance, then
        /// checks that the projection falls between the ends. For start (0,0) and end (2,0), point
        /// (1,0) gives cross 0 and dot 2 within [0,4], so true; (3,0) gives dot 6, so false.
        /// </summary>
        private bool IsOnSegment2D(Teigha.Geometry.Point3d point, Teigha.Geometry.Point3d start, Teigha.Geometry.Point3d end)
        {
            double dx = end.X - start.X;
            double dy = end.Y - start.Y;
            double px = point.X - start.X;
            double py = point.Y - start.Y;
            double cross = dx * py - dy * px;
            if (Math.Abs(cross) > 1.0E-9)
                return false;
            double dot = dx * px + dy * py;
            double lengthSquared = dx * dx + dy * dy;
            return dot >= 0.0 && dot <= lengthSquared;
        }

        // Name of the TIN whose triangles the profile contour model reads.
        public static string RecordName { get; set; }
    }
}
