// Stand-in for the outside library Triangle.NET (namespace TriangleNet.Geometry), which NuGet
// doesn't serve here: the input geometry the project hands to the triangulator (vertices,
// segments, contours, polygons). Only the members the project calls; the triangulation itself
// is handed on to NetTopologySuite (see Mesh.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using TriangleNet.Meshing;

namespace TriangleNet.Geometry
{
    /// <summary>A point of the input or of a mesh; Z (also read as Height) is its elevation.</summary>
    public class Vertex
    {
        public double X;
        public double Y;
        public double Z;
        /// <summary>Position in the mesh's Vertices once the vertex is part of a mesh.</summary>
        public int ID;
        /// <summary>A free value the caller attaches (the project keeps an elevation there).</summary>
        public double Label;
        /// <summary>Values carried with the vertex (the project keeps the elevation in [0]); a point the mesh adds gets them interpolated, like Z.</summary>
        public double[] Attributes = new double[1];

        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return "[" + ID + "] " + X + ", " + Y;
        }
    }

    public interface ISegment
    {
        Vertex GetVertex(int index);
    }

    /// <summary>A constraint edge between two vertices.</summary>
    public class Segment : ISegment
    {
        private readonly Vertex v0;
        private readonly Vertex v1;

        public Segment(Vertex v0, Vertex v1)
        {
            this.v0 = v0;
            this.v1 = v1;
        }

        public Vertex GetVertex(int index)
        {
            return index == 0 ? v0 : index == 1 ? v1 : throw new IndexOutOfRangeException();
        }
    }

    /// <summary>An edge of a mesh, given by the IDs of its two end vertices.</summary>
    public class Edge
    {
        public Edge(int p0, int p1)
        {
            P0 = p0;
            P1 = p1;
        }

        public int P0 { get; }
        public int P1 { get; }
    }

    /// <summary>A ring of vertices; consecutive points, and the last with the first, are joined.</summary>
    public class Contour
    {
        public Contour(IEnumerable<Vertex> points, int marker, bool convex)
        {
            Points = new List<Vertex>(points);
        }

        public List<Vertex> Points { get; }

        internal IEnumerable<Segment> GetSegments()
        {
            for (int i = 0; i < Points.Count; i++)
                yield return new Segment(Points[i], Points[(i + 1) % Points.Count]);
        }
    }

    public interface IPolygon
    {
        List<Vertex> Points { get; }
        List<ISegment> Segments { get; }
    }

    /// <summary>The input of a triangulation: loose points, constraint segments and hole points.</summary>
    public class Polygon : IPolygon
    {
        public List<Vertex> Points { get; } = new List<Vertex>();
        public List<ISegment> Segments { get; } = new List<ISegment>();
        /// <summary>Points inside holes: the triangles around them, up to the segments, are removed.</summary>
        internal List<Vertex> Holes { get; } = new List<Vertex>();

        public void Add(Vertex vertex)
        {
            Points.Add(vertex);
        }

        /// <summary>Adds a segment; with insert, its two end points are added as points too.</summary>
        public void Add(ISegment segment, bool insert = false)
        {
            Segments.Add(segment);
            if (insert)
            {
                Points.Add(segment.GetVertex(0));
                Points.Add(segment.GetVertex(1));
            }
        }

        /// <summary>Adds the contour's points and its ring of segments; with hole, its inside is left out of the mesh.</summary>
        public void Add(Contour contour, bool hole = false)
        {
            Points.AddRange(contour.Points);
            foreach (var s in contour.GetSegments())
                Segments.Add(s);
            if (hole)
                Holes.Add(Triangulator.InteriorPoint(contour.Points));
        }
    }

    public static class ExtensionMethods
    {
        public static IMesh Triangulate(this IPolygon polygon)
        {
            return Triangulator.Triangulate(polygon, new ConstraintOptions(), null);
        }

        public static IMesh Triangulate(this IPolygon polygon, ConstraintOptions options)
        {
            return Triangulator.Triangulate(polygon, options, null);
        }

        public static IMesh Triangulate(this IPolygon polygon, ConstraintOptions options, QualityOptions quality)
        {
            return Triangulator.Triangulate(polygon, options, quality);
        }

        /// <summary>
        /// Triangulates the mesh again from its vertices, the segments and holes it was built with,
        /// and the given segments (their end points are added), with the options it was built with.
        /// </summary>
        public static IMesh Triangulate(this IMesh mesh, IEnumerable<Segment> segments)
        {
            var source = (Mesh)mesh;
            var polygon = new Polygon();
            polygon.Points.AddRange(mesh.Vertices);
            polygon.Segments.AddRange(source.InputSegments);
            polygon.Holes.AddRange(source.InputHoles);
            foreach (var s in segments)
                polygon.Add(s, true);
            return Triangulator.Triangulate(polygon, source.Options, null);
        }

        /// <summary>
        /// Triangulates the segments with the contour as outline, and keeps the triangles whose
        /// centre lies inside the contour.
        /// </summary>
        public static IMesh Clip(this IEnumerable<Segment> segments, Contour outline)
        {
            var polygon = new Polygon();
            foreach (var s in segments)
                polygon.Add(s, true);
            polygon.Add(outline);
            return Triangulator.Triangulate(polygon, new ConstraintOptions { Convex = true }, null, outline.Points);
        }
    }
}
