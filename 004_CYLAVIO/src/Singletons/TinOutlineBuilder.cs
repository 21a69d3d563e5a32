using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Union;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class TinOutlineBuilder
    {
        // The outline of the TIN's faces: their union's outer ring as a closed polyline.
        internal static Polyline GetBoundary(ObjectIdCollection faceIds)
        {
            var triangles = new List<Geometry>();
            Database db = LanlaZa.ApplicationServices.Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                foreach (ObjectId id in faceIds)
                {
                    Face face = (Face)tr.GetObject(id, OpenMode.ForRead);
                    var c = Enumerable.Range(0, 3).Select(i => face.GetVertexAt((short)i)).Select(p => new Coordinate(p.X, p.Y)).ToList();
                    c.Add(c[0]);
                    triangles.Add(GeometryFactory.Default.CreatePolygon(c.ToArray()));
                }
                tr.Commit();
            }
            Polyline boundary = new Polyline();
            if (triangles.Count == 0) return boundary;
            Geometry union = CascadedPolygonUnion.Union(triangles);
            Polygon outline = (Polygon)Enumerable.Range(0, union.NumGeometries).Select(union.GetGeometryN).OrderByDescending(g => g.Area).First();
            Coordinate[] ring = outline.ExteriorRing.Coordinates;
            for (int i = 0; i < ring.Length - 1; i++) boundary.AddVertexAt(i, new Point2d(ring[i].X, ring[i].Y), 0, 0, 0);
            boundary.Closed = true;
            return boundary;
        }
    }
}
