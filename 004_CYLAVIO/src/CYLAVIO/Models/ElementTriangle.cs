/*
 * Models one mesh triangle built from a drawing Face, from three existing nodes, or from three
 * points. Every constructor ends by calling InitializeProperties, which builds the three edges and
 * fills the cached perimeter, area, elevation and centroid values once. The values are not
 * recomputed if the node properties are reassigned later. getFace turns the nodes back into a
 * Face, and getIntersections finds where a closed polyline outline crosses the triangle's plan
 * outline.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Models
{
    /// <summary>
    /// Represents a triangle in the mesh.
    /// </summary>
    public class ElementTriangle
    {
        /// <summary>
        /// Only the node constructor sets id; the other constructors leave it at 0.
        /// </summary>
        public int id;
        public Node2 FirstNode { get; set; }
        public Node2 SecondNode { get; set; }
        public Node2 ThirdNode { get; set; }

        // Cached properties
        public double perimeter2D { get; set; }
        public double perimeter3D { get; set; }
        public double meanZ { get; set; }
        public double minZ { get; set; }
        public double maxZ { get; set; }
        public double area2D { get; set; }
        public double area3D { get; set; }
        public Point2d centroid2D { get; set; }

        // Edges
        private Edge2 e1; // FirstNode-SecondNode
        private Edge2 e2; // SecondNode-ThirdNode
        private Edge2 e3; // ThirdNode-FirstNode

        /// <summary>
        /// Holds the same three node references as the properties at construction; reassigning a
        /// property does not update this list.
        /// </summary>
        public List<Node2> Vertices;

        /// <summary>
        /// Constructor from a Face entity.
        /// </summary>
        public ElementTriangle(Face f, double zFactor)
        {
            Point3d pt1 = f.GetVertexAt(0);
            Point3d pt2 = f.GetVertexAt(1);
            Point3d pt3 = f.GetVertexAt(2);

            FirstNode = new Node2(pt1.X, pt1.Y, pt1.Z);
            SecondNode = new Node2(pt2.X, pt2.Y, pt2.Z);
            ThirdNode = new Node2(pt3.X, pt3.Y, pt3.Z);

            Vertices = new List<Node2> { FirstNode, SecondNode, ThirdNode };

            InitializeProperties(zFactor);
        }

        /// <summary>
        /// Constructor from node objects.
        /// </summary>
        public ElementTriangle(int id, Node2 n1, Node2 n2, Node2 n3)
        {
            // The nodes are stored by reference, so several triangles can share the same node
            // objects.
            this.id = id;
            this.FirstNode = n1;
            this.SecondNode = n2;
            this.ThirdNode = n3;
            this.Vertices = new List<Node2> { n1, n2, n3 };

            InitializeProperties();
        }

        /// <summary>
        /// Constructor from Point3d coordinates.
        /// </summary>
        public ElementTriangle(Point3d nn1, Point3d nn2, Point3d nn3, double zFactor = 1.0)
        {
            // Unlike the node constructor, this one creates fresh nodes that no other triangle
            // shares.
            FirstNode = new Node2(nn1.X, nn1.Y, nn1.Z);
            SecondNode = new Node2(nn2.X, nn2.Y, nn2.Z);
            ThirdNode = new Node2(nn3.X, nn3.Y, nn3.Z);

            Vertices = new List<Node2> { FirstNode, SecondNode, ThirdNode };

            InitializeProperties(zFactor);
        }

        private void InitializeProperties(double zFactor = 1.0)
        {
            e1 = new Edge2(FirstNode, SecondNode);
            e2 = new Edge2(SecondNode, ThirdNode);
            e3 = new Edge2(ThirdNode, FirstNode);

            // The 2D perimeter uses plan lengths and the 3D perimeter uses sloped lengths; both
            // feed Heron's formula below.
            perimeter2D = e1.length2D + e2.length2D + e3.length2D;
            perimeter3D = e1.length3D + e2.length3D + e3.length3D;

            meanZ = (FirstNode.z + SecondNode.z + ThirdNode.z) / 3.0;

            // Heron's formula with s as the half perimeter: for sides 3, 4 and 5, s is 6 and the
            // area is sqrt(6*3*2*1) = 6; collinear points give an area near 0.
            double s2D = perimeter2D / 2.0;
            area2D = Math.Sqrt(s2D * (s2D - e1.length2D) * (s2D - e2.length2D) * (s2D - e3.length2D));

            // The same formula on sloped edge lengths gives the surface area, which is never less
            // than the plan area for the same triangle.
            double s3D = perimeter3D / 2.0;
            area3D = Math.Sqrt(s3D * (s3D - e1.length3D) * (s3D - e2.length3D) * (s3D - e3.length3D));

            List<double> zValues = new List<double>();
            zValues.Add(FirstNode.z);
            zValues.Add(SecondNode.z);
            zValues.Add(ThirdNode.z);
            minZ = zValues.Min();
            maxZ = zValues.Max();

            // The centroid is the plain mean of the three x and y values; z is ignored.
            centroid2D = new Point2d(
                (FirstNode.x + SecondNode.x + ThirdNode.x) / 3.0,
                (FirstNode.y + SecondNode.y + ThirdNode.y) / 3.0);
        }

        public Face getFace()
        {
            Point3d pt1 = new Point3d(FirstNode.x, FirstNode.y, FirstNode.z);
            Point3d pt2 = new Point3d(SecondNode.x, SecondNode.y, SecondNode.z);
            Point3d pt3 = new Point3d(ThirdNode.x, ThirdNode.y, ThirdNode.z);

            // All four edge-visibility flags are true, and the new Face is not added to any
            // database.
            return new Face(pt1, pt2, pt3, true, true, true, true);
        }

        public List<Point3d> getIntersections(Polyline pl)
        {
            List<Point3d> intersections = new List<Point3d>();

            // The clone is what gets closed and intersected, so the caller's polyline keeps its
            // own Closed state.
            Polyline plClone = pl.Clone() as Polyline;
            try
            {
                plClone.Closed = true;

                // Builds the triangle as a temporary closed plan polyline, so only x and y matter
                // for the crossing test.
                Polyline tri = new Polyline();
                try
                {
                    tri.AddVertexAt(0, new Point2d(FirstNode.x, FirstNode.y), 0.0, 0.0, 0.0);
                    tri.AddVertexAt(1, new Point2d(SecondNode.x, SecondNode.y), 0.0, 0.0, 0.0);
                    tri.AddVertexAt(2, new Point2d(ThirdNode.x, ThirdNode.y), 0.0, 0.0, 0.0);
                    tri.Closed = true;

                    Point3dCollection intColl = new Point3dCollection();
                    // OnBothOperands keeps only points that lie on both curves, without extending
                    // either one.
                    plClone.IntersectWith(tri, Intersect.OnBothOperands, intColl, IntPtr.Zero, IntPtr.Zero);

                    // The points are copied into a list before the finally blocks dispose both
                    // polylines; no crossings gives an empty list.
                    intersections = intColl.OfType<Point3d>().ToList();
                }
                finally
                {
                    tri?.Dispose();
                }
            }
            finally
            {
                plClone?.Dispose();
            }

            return intersections;
        }
    }
}
