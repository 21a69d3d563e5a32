/*
 * Geometric helpers for faces and polylines. A winding-angle test decides whether a point lies
 * inside a polyline by summing the signed turn from Angle2D along each edge in the XY plane.
 * getSegment and getIntersectingSegments use that test to choose edges. The other methods take a
 * face's centroid from its first three vertices, compute average and extreme elevations, and map a
 * face's average elevation to an index in a threshold list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using Teigha.Colors;
using CYLAVIO.Models.Topography;

namespace CYLAVIO.Extensions
{
    public static partial class Face3DExtenstions
    {
        /// <summary>
        /// Gives the signed turn from vector (x1,y1) to (x2,y2), folded into [-π, π]; for example
        /// (1,0) to (0,1) gives π/2, and (0,1) to (1,0) gives -π/2.
        /// </summary>
        public static double Angle2D(double x1, double y1, double x2, double y2)
        {
            double ang;

            double dtheta1 = Math.Atan2(y1, x1);
            double dtheta2 = Math.Atan2(y2, x2);
            ang = dtheta2 - dtheta1;

            while (ang > Math.PI) ang -= 2 * Math.PI;
            while (ang < -Math.PI) ang += 2 * Math.PI;

            return ang;
        }

        /// <summary>
        /// Only X and Y count, so the Z of pt and of the vertices is ignored.
        /// </summary>
        public static bool InsidePolygon(this Point3d pt, Polyline polygon)
        {
            int n = polygon.NumberOfVertices;
            double angle = 0.0;
            Point2d p1 = new Point2d(), p2 = new Point2d();

            //-- pro kazdy vrchol polygony
            for (int i = 0; i < n; i++)
            {
                //-- body p1 a p2 jsou sousední vrcholy a předpočítám vectory
                p1 = polygon.GetPoint2dAt(i);
                double x1 = p1.X - pt.X;
                double y1 = p1.Y - pt.Y;
                p1 = polygon.GetPoint2dAt(i);
                p2 = new Point2d(p1.X - pt.X, p1.Y - pt.Y);

                //-- pro předelší bod p3
                Point2d p3 = polygon.GetPoint2dAt((i + 1) % n);
                double x2 = p3.X - pt.X;
                double y2 = p3.Y - pt.Y;
                p3 = polygon.GetPoint2dAt((i + 1) % n);
                Point2d p4 = new Point2d(p3.X - pt.X, p3.Y - pt.Y);

                // Around a closed loop the turns add up to about ±2π when pt is inside and about 0
                // when it is outside.
                angle += Angle2D(x1, y1, x2, y2);
            }

            // π is the cutoff between the two cases; for a square around pt, four quarter turns
            // add up to 2π, so pt counts as inside.
            if (Math.Abs(angle) < Math.PI)
            {
                return false;
            }

            else
            {
                return true;
            }
        }
        /// <summary>
        /// Returns null when p is outside; otherwise it returns the polyline edge that holds the
        /// closest point to p.
        /// </summary>
        public static Line getSegment(this Polyline pl, Point3d p)
        {
            if (p.InsidePolygon(pl))
            {
                // The integer part of the parameter is the start vertex index, so 2.4 picks
                // vertices 2 and 3.
                double x = pl.GetParameterAtPoint(pl.GetClosestPointTo(p, false));
                Point3d ptFirst = pl.GetPoint3dAt((int)Math.Floor(x));
                Point3d ptSecond;

                try
                {
                    // On the closing edge the ceiling is one past the last vertex, so the lookup
                    // fails and the edge wraps to vertex 0.
                    ptSecond = pl.GetPoint3dAt((int)Math.Ceiling(x));
                }

                catch (Exception)
                {
                    ptSecond = pl.GetPoint3dAt(0);
                }
                return new Line(ptFirst, ptSecond);
            }

            return null;
        }

        public static Point3d getfaceCentroid(this Face fc)
        {
            Point3d point1 = fc.GetVertexAt(0);
            Point3d point2 = fc.GetVertexAt(1);
            Point3d point3 = fc.GetVertexAt(2);

            // Averages the first three vertices as vectors; a fourth vertex plays no part.
            return point1.Add(point2.GetAsVector()).Add(point3.GetAsVector()).DivideBy(3);
        }
        public static List<Line> getIntersectingSegments(this Face f, Point3d p)
        {
            List<Line> lines = new List<Line>();
            List<Line> temp = new List<Line>();

            temp.Add(new Line(f.GetVertexAt(0), f.GetVertexAt(1)));
            temp.Add(new Line(f.GetVertexAt(0), f.GetVertexAt(2)));
            temp.Add(new Line(f.GetVertexAt(1), f.GetVertexAt(2)));

            foreach (Line l in temp)
            {
                // Keeps an edge only when InsidePolygon counts p inside the polyline made from
                // that edge.
                if (p.InsidePolygon(l.toPolyline()))
                {
                    lines.Add(l);
                }
            }
            return lines;
        }
        public static double getAverageZ(this Teigha.DatabaseServices.Face f)
        {
            List<double> zs = new List<double>();

            zs.Add(f.GetVertexAt(0).Z);
            zs.Add(f.GetVertexAt(1).Z);
            zs.Add(f.GetVertexAt(2).Z);

            return zs.Average();
        }
        /// <summary>
        /// Returns the index of the first threshold that z does not exceed, or 21 when z is above
        /// every threshold or the list is empty; with thresholds {10,20,30} and z=15 it returns 1.
        /// </summary>
        public static int getClassColorIndex(this Teigha.DatabaseServices.Face f, List<double> maxZofClass)
        {
            int i = 21;
            double z = f.getAverageZ();

            foreach (double d in maxZofClass)
            {
                if (z <= d)
                {
                    i = maxZofClass.IndexOf(d);
                    break;
                }
            }
            return i;
        }
        /// <summary>
        /// Takes the lowest Z over all points of every face; LINQ Min throws on an empty face list.
        /// </summary>
        public static double getMinZ(this List<Face> faces)
        {

            List<double> zLst = new List<double>();

            foreach (Face f in faces)
            {
                zLst.Add(f.get3DPoints().Min(q => q.Z));
            }

            return zLst.Min();
        }
        public static double getMaxZ(this List<Face> faces)
        {
            List<double> zLst = new List<double>();

            foreach (Face f in faces)
            {
                zLst.Add(f.get3DPoints().Max(q => q.Z));
            }
            return zLst.Max();
        }
    }
}
