/*
 * Turns triangular faces, given either as TriFace records or as Teigha Face entities, into the
 * geometry types of NetTopologySuite and Triangle.NET: distinct vertex lists, triangles, line
 * strings and segments. Each Face method reads vertices 0, 1 and 2 with GetVertexAt and copies X,
 * Y and Z into the target type. The list methods read the three vertex properties of each TriFace
 * instead. The methods share no state and need no call order.
 */
using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using CYLAVIO.Models.Topography;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using TriangleNet.Geometry;

namespace CYLAVIO.Extensions
{
    public static partial class Face3DExtenstions
    {


        public static List<Point3d> getUniquePoints(this List<TriFace> tris)
        {
            // Each face contributes its three vertices, gathered in parallel, so their order is
            // not guaranteed.
            var pts = tris.AsParallel().SelectMany ( p => new List<Point3d>() { p.Vertex1, p.Vertex2, p.Vertex3 });
            // Vertices that Point3d equality treats as equal are kept once, so a corner shared by
            // adjacent faces appears only once; the returned list does not keep the input order.
            var ptsSet = new HashSet<Point3d>(pts);
            return ptsSet.ToList();
        }

        /// <summary>
        /// Only vertex indices 0 to 2 are read, so any vertex beyond index 2 is ignored.
        /// </summary>
        public static NetTopologySuite.Triangulate.Tri.Tri getTri(this Face fc)
        {
            CoordinateZ coord1, coord2, coord3;
            
            var pt = fc.GetVertexAt(0);
            coord1 = new CoordinateZ(pt.X, pt.Y, pt.Z);
            pt = fc.GetVertexAt(1);
            coord2 = new CoordinateZ(pt.X, pt.Y, pt.Z);
            pt = fc.GetVertexAt(2);
            coord3 = new CoordinateZ(pt.X, pt.Y, pt.Z);
            
            return new NetTopologySuite.Triangulate.Tri.Tri(coord1, coord2, coord3);   
        }

        public static NetTopologySuite.Geometries.Triangle getTringle(this Face fc)
        {
            CoordinateZ coord1, coord2, coord3;
            
            var pt = fc.GetVertexAt(0);
            coord1 = new CoordinateZ(pt.X, pt.Y, pt.Z);
            pt = fc.GetVertexAt(1);
            coord2 = new CoordinateZ(pt.X, pt.Y, pt.Z);
            pt = fc.GetVertexAt(2);
            coord3 = new CoordinateZ(pt.X, pt.Y, pt.Z);

            return new NetTopologySuite.Geometries.Triangle(coord1, coord2, coord3);
        }

        public static List<LineString> getLineStrings(this Face fc)
        {
            CoordinateZ coord1, coord2, coord3;

            var pt = fc.GetVertexAt(0);
            coord1 = new CoordinateZ(pt.X, pt.Y, pt.Z);
            pt = fc.GetVertexAt(1);
            coord2 = new CoordinateZ(pt.X, pt.Y, pt.Z);
            pt = fc.GetVertexAt(2);
            coord3 = new CoordinateZ(pt.X, pt.Y, pt.Z);

            GeometryFactory factory = GeometryFactory.Default;

            var lines = new List<LineString>();
            // The third line runs back from vertex 3 to vertex 1 to close the triangle; each edge
            // is a separate two-point line.
            lines.Add(factory.CreateLineString(new Coordinate[] { coord1, coord2 }));
            lines.Add(factory.CreateLineString(new Coordinate[] { coord2, coord3 }));
            lines.Add(factory.CreateLineString(new Coordinate[] { coord3, coord1 }));

            return lines;
        }

        public static List<Segment> getSegments(this List<TriFace> faces)
        {
            var sgs = new List<Segment>();

            foreach (var fc in faces)
            {
                // The Vertex constructor takes only X and Y, so Z is set afterwards to keep the
                // elevation.
                var v1 = new Vertex(fc.Vertex1.X, fc.Vertex1.Y) { Z = fc.Vertex1.Z };
                var v2 = new Vertex(fc.Vertex2.X, fc.Vertex2.Y) { Z = fc.Vertex2.Z };
                var v3 = new Vertex(fc.Vertex3.X, fc.Vertex3.Y) { Z = fc.Vertex3.Z };

                // Shared edges are not merged: two faces with a common edge yield six segments,
                // two of them on that edge.
                sgs.Add(new Segment(v1, v2));
                sgs.Add(new Segment(v2, v3));
                sgs.Add(new Segment(v3, v1));
            }

            return sgs;
        }

        public static List<Segment> getSegments(this Face fc)
        {
            var sgs = new List<Segment>();

            var pt = fc.GetVertexAt(0);
            var v1 = new Vertex(pt.X, pt.Y) { Z = pt.Z };
            pt = fc.GetVertexAt(1);
            var v2 = new Vertex(pt.X, pt.Y) { Z = pt.Z };
            pt = fc.GetVertexAt(2);
            var v3 = new Vertex(pt.X, pt.Y) { Z = pt.Z };

            sgs.Add(new Segment(v1, v2));
            sgs.Add(new Segment(v2, v3));
            sgs.Add(new Segment(v3, v1));

            return sgs;
        }
    }
}
