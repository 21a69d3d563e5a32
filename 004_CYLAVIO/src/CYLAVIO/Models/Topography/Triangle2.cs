using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Models.Topography
{
    // Model class
    public class Triangle2 : IDisposable
    {

        // Three vertices
        public Point3d p1 { get; set; }
        public Point3d p2 { get; set; }
        public Point3d p3 { get; set; }

        // indices of the three vertices
        public int Index1 { get; set; }
        public int Index2 { get; set; }
        public int Index3 { get; set; }

        // min, max & mean Z values
        public double minZ { get; set; }
        public double maxZ { get; set; }
        public double meanZ { get; set; }

        // area computed in 2D
        public double Area2D { get; set; }

        private Face face { get; set; }

        // constructor taking three points (for binary reader)
        public Triangle2(Point3d p1, Point3d p2, Point3d p3, double zFactor = 1)
        {
            //Validation step
            if (((p2.X - p1.X)
                * (p3.Y - p1.Y)
                - (p3.X - p1.X)
                * (p2.Y - p1.Y)) < Settings.defaultConstants.FuzzDistance)
            {
                // The cross product is twice the signed plan area, and it is positive only for
                // counter-clockwise order. For (0,0), (1,0), (0,1) it is 1*1 - 0*0 = 1, so the
                // order is kept. A value below Settings.defaultConstants.FuzzDistance swaps p2 and p3 so the stored
                // vertices run counter-clockwise.
                this.p1 = p1;
                this.p2 = p3;
                this.p3 = p2;
            } else
            {
                // Already counter-clockwise, so the points are stored as given.
                this.p1 = p1;
                this.p2 = p2;
                this.p3 = p3;
            }

            // min, max and mean Z
            this.minZ = Math.Min(Math.Min(p1.Z, p2.Z), p3.Z);
            this.maxZ = Math.Max(Math.Max(p1.Z, p2.Z), p3.Z);
            this.meanZ = (p1.Z + p2.Z + p3.Z) / 3;

            // create a Polyline from these points
            using (Polyline p = new Polyline())
            {
                // Only X and Y are used, so the area is in plan. For (0,0), (1,0), (0,1) it is
                // 0.5, whatever the heights.
                p.AddVertexAt(0, new Point2d(p1.X, p1.Y), 0, 0, 0);
                p.AddVertexAt(1, new Point2d(p2.X, p2.Y), 0, 0, 0);
                p.AddVertexAt(2, new Point2d(p3.X, p3.Y), 0, 0, 0);
                p.Closed = true;

                // Area comes out positive for either winding, so it does not depend on the swap.
                this.Area2D = p.Area;
            }
        }

        // constructor taking a face object (for ASC File reader)
        public Triangle2(Face face, double zFactor = 1)
        {
            // The face is held so that Dispose releases it along with this triangle.
            this.face = face;

            // need to use the vertices so we can do the Z flip
            Point3d v1 = face.GetVertexAt(0);
            Point3d v2 = face.GetVertexAt(1);
            Point3d v3 = face.GetVertexAt(2);

            //Z Factor
            Point3d pt1 = new Point3d(v1.X, v1.Y, v1.Z * zFactor);
            Point3d pt2 = new Point3d(v2.X, v2.Y, v2.Z * zFactor);
            Point3d pt3 = new Point3d(v3.X, v3.Y, v3.Z * zFactor);

            //Validation step
            if (((pt2.X - pt1.X)
                * (pt3.Y - pt1.Y)
                - (pt3.X - pt1.X)
                * (pt2.Y - pt1.Y)) < Settings.defaultConstants.FuzzDistance)
            {
                // Same ordering rule as the point constructor, applied after scaling Z.
                this.p1 = pt1;
                this.p2 = pt3;
                this.p3 = pt2;
            }
            else
            {
                this.p1 = pt1;
                this.p2 = pt2;
                this.p3 = pt3;
            }

            // min, max and mean Z
            this.minZ = Math.Min(Math.Min(pt1.Z, pt2.Z), pt3.Z);
            this.maxZ = Math.Max(Math.Max(pt1.Z, pt2.Z), pt3.Z);
            this.meanZ = (pt1.Z + pt2.Z + pt3.Z) / 3;


            // create a Polyline from these points
            using (Polyline p = new Polyline())
            {
                p.AddVertexAt(0, new Point2d(pt1.X, pt1.Y), 0, 0, 0);
                p.AddVertexAt(1, new Point2d(pt2.X, pt2.Y), 0, 0, 0);
                p.AddVertexAt(2, new Point2d(pt3.X, pt3.Y), 0, 0, 0);
                p.Closed = true;

                this.Area2D = p.Area;
            }
        }

        // constructor taking a face object (for ASC File reader)
        public Triangle2(Face face, bool adjFactor)
        {
            this.face = face;

            // need to use the vertices so we can do the Z flip
            Point3d v1 = face.GetVertexAt(0);
            Point3d v2 = face.GetVertexAt(1);
            Point3d v3 = face.GetVertexAt(2);

            //Z Factor
            Point3d pt1 = new Point3d(v1.X, v1.Y, adjFactor == false ? v1.Z : v1.Z - Settings.defaultConstants.ZAdj);
            Point3d pt2 = new Point3d(v2.X, v2.Y, adjFactor == false ? v2.Z : v2.Z - Settings.defaultConstants.ZAdj);
            Point3d pt3 = new Point3d(v3.X, v3.Y, adjFactor == false ? v3.Z : v3.Z - Settings.defaultConstants.ZAdj);

            //Validation step
            if (((pt2.X - pt1.X)
                * (pt3.Y - pt1.Y)
                - (pt3.X - pt1.X)
                * (pt2.Y - pt1.Y)) < Settings.defaultConstants.FuzzDistance)
            {
                this.p1 = pt1;
                this.p2 = pt3;
                this.p3 = pt2;
            }
            else
            {
                this.p1 = pt1;
                this.p2 = pt2;
                this.p3 = pt3;
            }

            // min and max Z
            this.minZ = Math.Min(Math.Min(pt1.Z, pt2.Z), pt3.Z);
            this.maxZ = Math.Max(Math.Max(pt1.Z, pt2.Z), pt3.Z);


            List<double> doubles = new List<double>();
            doubles.Add(face.GetVertexAt(0).Z);
            doubles.Add(face.GetVertexAt(1).Z);
            doubles.Add(face.GetVertexAt(2).Z);
            this.meanZ = doubles.Average();

            // create a Polyline from these points
            using (Polyline p = new Polyline())
            {
                p.AddVertexAt(0, new Point2d(pt1.X, pt1.Y), 0, 0, 0);
                p.AddVertexAt(1, new Point2d(pt2.X, pt2.Y), 0, 0, 0);
                p.AddVertexAt(2, new Point2d(pt3.X, pt3.Y), 0, 0, 0);
                p.Closed = true;

                this.Area2D = p.Area;
            }
        }

        // gets all three vertices
        public List<Point3d> getPoints()
        {
            List<Point3d> points = new List<Point3d>();
            points.Add(this.p1);
            points.Add(this.p2);
            points.Add(this.p3);
            return points;
        }

        /* 
         * this should mean you only need to look up each coordinate once!
         * once the triangles have been created, we set the indices
         * used by the binary writer, which should save significant time
         */
        public void setIndices(ConcurrentDictionary<Point3d, int> ys)
        {
            try
            {
                // Keys must match the stored points exactly. If a lookup fails, its exception is
                // passed on to the caller.
                this.Index1 = ys[p1];
                this.Index2 = ys[p2];
                this.Index3 = ys[p3];
            }
            catch (Exception)
            {
                throw;
            }
        }

        // finds the index of the first matching point
        public int findindex(Point3d p, List<Point3d> points)
        {
            // Returns 0 both when the first point matches and when nothing matches. The match
            // allows 0.1 of tolerance.
            int ret = 0;
            for (int i = 0; i < points.Count(); i += 3)
            {
                Point3d test = points[i];
                if (test.IsEqualTo(p, new Tolerance(0.1, 0.1)))
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }

        // sets the vertices P1, P2 and P3
        public void setP1(Point3d p)
        {
            // The setters change only the vertex. Order, heights, area and indices are not
            // recalculated.
            this.p1 = p;
        }

        public void setP2(Point3d p)
        {
            this.p2 = p;
        }

        public void setP3(Point3d p)
        {
            this.p3 = p;
        }
        public void Dispose()
        {
            // The face is set only by the face constructors, so it can be null here.
            this.face?.Dispose();
        }
    }
}
