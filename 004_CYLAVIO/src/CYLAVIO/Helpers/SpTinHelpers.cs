using System.Collections.Generic;
using System.Linq;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;
using CYLAVIO.Settings;
using NetTopologySuite.Geometries;
using Singletons;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using Polygon = TriangleNet.Geometry.Polygon;
using Polyline = Teigha.DatabaseServices.Polyline;
using Face = Teigha.DatabaseServices.Face;

namespace CYLAVIO.Helpers
{
    /// <summary>
    /// The TIN steps TinEditingService takes, under the names it calls them. A surface is named by
    /// its key (TinDataset.GetTinEntityVertices): the key of its metadata record, carried by its faces.
    /// </summary>
    public static class SpTinHelpers
    {
        public static ObjectIdCollection GetTinFaces(string key) => TinMetadataHelper.getTriangleIdsByGUIDNoLock(key);

        public static List<TriFace> GetFacesList(ObjectIdCollection ids, double tol) => ids.getListOfTRIs(tol);

        public static List<TriFace> GetFacesList(IMesh mesh) => TriFace_Extensions.getTriListFromMesh(mesh);

        public static TriFace GetFaceBySpatialTest(this List<TriFace> faces, Point2d p) => faces.getPointTriFace(p);

        public static double Interpolate(TriFace face, Point2d p) => face.getZ(p);

        public static (IMesh mesh, Polygon poly) CreateFromFaces(List<TriFace> faces) => faces.getMesh();

        public static List<Face> EraseFaces(ObjectIdCollection ids) => ids.eraseAll();

        public static TinMetadataHelper.TinMetadata GetMetaData(string key) => TinMetadataHelper.ReadTINMetadata(key);

        public static void SaveMeta(string key, TinMetadataHelper.TinMetadata meta) => TinMetadataHelper.StoreTINMetadata(meta);

        /// <summary>A new surface's record; its key is its name when it has none.</summary>
        public static void RegisterMetaData(TinMetadataHelper.TinMetadata meta)
        {
            if (meta.Guid == null) meta.Guid = meta.Name;
            TinMetadataHelper.StoreTINMetadata(meta);
        }

        public static double GetMaxZ(List<TriFace> faces) => MaxElevationCalculator.GetMaxElevation(faces);

        public static List<Point3d> GetPoints(List<TriFace> faces) => faces.getUniquePoints();

        public static ObjectIdCollection GetCrossedFaces(Polyline pl, string key) => TinMetadataHelper.getFacesAlongPolylineIDs(pl, key);

        public static (List<Vertex>, List<TriangleNet.Geometry.Segment>) GetBreaklineGeometry(ObjectId id) => id.getVeticesAndSegments();

        public static List<TriangleNet.Geometry.Segment> GetBoundarySegments(List<TriFace> faces) => faces.getSegments();

        public static List<TriangleNet.Geometry.Segment> GetFaceSegments(Face face) => face.getSegments();

        public static IMesh InsertSegments(IMesh mesh, List<TriangleNet.Geometry.Segment> segments) => mesh.Triangulate(segments);

        public static IMesh SwapEdge(IMesh mesh, Polygon polygon, Vertex start, Vertex end) => TriFace_Extensions.SwapEdgeNew(mesh, polygon, start, end);

        public static double Clamp(double value, double min, double max) => MatrixHelper.Clamp(value, min, max);

        /// <summary>The edge of a face of the surface nearest the point picked on it, or null.</summary>
        public static LineSegment PickTinEdge(string key)
        {
            var line = TinMetadataHelper.SelectEdgeFromFaceUsingPickedPoint(key);
            if (line == null) return null;
            Point3d a = line.StartPoint, b = line.EndPoint;
            return new LineSegment(new CoordinateZ(a.X, a.Y, a.Z), new CoordinateZ(b.X, b.Y, b.Z));
        }

        /// <summary>
        /// Draws the mesh's faces (those whose centre lies inside boundary, if given) on the surface's
        /// layer, tagged as the TIN manager's list reads a surface (name, lowest and highest
        /// elevation) and with its key, and stores its lowest and highest elevation.
        /// </summary>
        public static (double, double) UpdateTinQueryValues(IMesh mesh, TinMetadataHelper.TinMetadata meta, Point3dCollection boundary = null)
        {
            List<TriFace> faces = GetFacesList(mesh);
            if (boundary != null)
            {
                Polyline outline = PointsToPolylineConverter.CreatePolyline(boundary);
                faces = faces.Where(f => PointInBoundaryChecker.IsInside(f.Centroid, outline)).ToList();
            }
            meta.MinZ = faces.Min(f => f.minZ);
            meta.MaxZ = faces.Max(f => f.maxZ);
            var xdata = new ResultBuffer(
                new TypedValue((int)DxfCode.ExtendedDataRegAppName, XdataApps.xDataTinApp),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, meta.Name),
                new TypedValue((int)DxfCode.ExtendedDataReal, meta.MinZ),
                new TypedValue((int)DxfCode.ExtendedDataReal, meta.MaxZ),
                new TypedValue((int)DxfCode.ExtendedDataAsciiString, meta.Guid));
            Drawing.drawFacesSingleClass(faces, meta.LayerName, xdata);
            TinMetadataHelper.StoreTINMetadata(meta);
            return (meta.MinZ, meta.MaxZ);
        }

        /// <summary>One point per square cell of the given size: the first point met in each cell.</summary>
        public static Point3dCollection SampleGrid(List<Point3d> points, double size)
        {
            var kept = new Point3dCollection();
            foreach (var cell in points.GroupBy(p => (System.Math.Floor(p.X / size), System.Math.Floor(p.Y / size))))
                kept.Add(cell.First());
            return kept;
        }

        /// <summary>
        /// The mesh without the vertex at the point (X, Y and Z alike): the triangles around it are
        /// dropped and the hole is triangulated again within the edges of the others. Null when no
        /// vertex is there.
        /// </summary>
        public static IMesh RemoveVertex(this IMesh mesh, Vertex point)
        {
            Vertex gone = mesh.Vertices.FirstOrDefault(v => v.X == point.X && v.Y == point.Y && v.Z == point.Z);
            if (gone == null) return null;
            var polygon = new Polygon();
            foreach (Vertex v in mesh.Vertices)
                if (v != gone) polygon.Add(v);
            foreach (var t in mesh.Triangles)
            {
                Vertex a = t.GetVertex(0), b = t.GetVertex(1), c = t.GetVertex(2);
                if (a == gone || b == gone || c == gone) continue;
                polygon.Add(new TriangleNet.Geometry.Segment(a, b), true);
                polygon.Add(new TriangleNet.Geometry.Segment(b, c), true);
                polygon.Add(new TriangleNet.Geometry.Segment(c, a), true);
            }
            return polygon.Triangulate(new ConstraintOptions { Convex = false });
        }
    }
}
