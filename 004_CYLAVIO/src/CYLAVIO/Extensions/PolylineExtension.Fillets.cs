/*
 * Extension methods on Polyline that turn its straight edges into TriangleNet segments, test a
 * point against its vertex outline by summing subtended angles, split bulged segments into many
 * smaller arcs, and round corners with fillet arcs. FilletAll walks the corners calling FilletAt,
 * which inserts a vertex in place and returns how many it added so the walk can step past it.
 */
using System;
using System.Collections.Generic;

using Teigha.DatabaseServices;
using Teigha.Geometry;
using LanlaZa.ApplicationServices;
using LanlaZa.EditorInput;
using Teigha;
using CYLAVIO.Extensions;
using TriangleNet.Geometry;
using Vertex = TriangleNet.Geometry.Vertex;

namespace CYLAVIO.Extensions
{
    public static partial class PolylineExtension
    {
        /// <summary>
        /// One segment per vertex pair, with each endpoint's Z kept in the vertex Label; a closed
        /// polyline gets a final segment from the first vertex to the last, opposite to drawing
        /// order.
        /// </summary>
        public static List<Segment> getSegments(this Polyline pl)
        {
            List<Segment> segments = new List<Segment>();
            int i = 0;
            while (i < pl.NumberOfVertices - 1)
            {
                LineSegment3d line = pl.GetLineSegmentAt(i);
                
                double x = line.StartPoint.X;
                double y = line.StartPoint.Y;
                Vertex v1 = new Vertex(x,y);
                v1.Label = line.StartPoint.Z;

                double ix = line.EndPoint.X;
                double iy = line.EndPoint.Y;
                Vertex v2 = new Vertex(ix,iy);
                v2.Label = line.EndPoint.Z;

                segments.Add(new Segment(v1,v2));
                i += 1;
            }


            if (pl.Closed)
            {

                double cx = pl.Spnt().X;
                double cy = pl.Spnt().Y;
                Vertex v1 = new Vertex(cx, cy);
                v1.Label = pl.Spnt().Z;


                double cix = pl.Epnt().X;
                double ciy = pl.Epnt().Y;
                Vertex v2 = new Vertex(cix, ciy);
                v2.Label = pl.Epnt().Z;

                segments.Add(new Segment(v1, v2));
            }

            return segments;

        }

        public static Point3d Spnt(this  Polyline pl)
        {
            return pl.GetPoint3dAt(0);
        }

        public static Point3d Epnt(this Polyline pl)
        {
            return pl.GetPoint3dAt(pl.NumberOfVertices-1);
        }

 



        /// <summary>
        /// Sums the signed angle each edge subtends at pt, always including the last-to-first edge
        /// and ignoring bulges. The sum is near ±2π inside and near 0 outside; for the square
        /// (0,0),(2,0),(2,2),(0,2) and pt (1,1) each edge gives π/2, totalling 2π.
        /// </summary>
        public static bool InsidePolygon(this Polyline polygon, Point3d pt)
        {
            int N = polygon.NumberOfVertices;
            double angle = 0;

            Point2d p1 = new Point2d();
            Point2d p2 = new Point2d();
            for (int i = 0; i < N; i++)
            {
                p1 = new Point2d(polygon.GetPoint2dAt(i).X - pt.X, polygon.GetPoint2dAt(i).Y - pt.Y);
                p2 = new Point2d(polygon.GetPoint2dAt((i + 1) % N).X - pt.X, polygon.GetPoint2dAt((i + 1) % N).Y - pt.Y);
                angle += Angle2D(p1.X, p1.Y, p2.X, p2.Y);
            }



            if (System.Math.Abs(angle) < System.Math.PI)
                return false;
            else
                return true;
        }


        public static double Angle2D(double x1, double y1, double x2, double y2)
        {
            double dtheta, theta1, theta2;

            theta1 = System.Math.Atan2(y1, x1);
            theta2 = System.Math.Atan2(y2, x2);
            dtheta = theta2 - theta1;
            // Brings the difference into [-π, π]: theta1 3 and theta2 -3 give -6, then 0.283.
            while (dtheta > System.Math.PI)
                dtheta -= 2 * System.Math.PI;
            while (dtheta < -System.Math.PI)
                dtheta += 2 * System.Math.PI;

            return (dtheta);
        }


        /// <summary>
        /// Any exception ends the copy and the partial polyline is returned without Closed set.
        /// </summary>
        public static Polyline ReduceBulge(this Polyline pl)
        {
            Polyline poly = new Polyline();
            int index = 0;
            try
            {
                for (int i = 0; i < pl.NumberOfVertices; i++)
                {
                    double b = pl.GetBulgeAt(i);
                    if (b == 0)
                    {
                        poly.AddVertexAt(index, pl.GetPoint2dAt(i), 0, 0, 0);
                        index++;
                        continue;
                    }


                    poly.AddVertexAt(index, pl.GetPoint2dAt(i), 0, 0, 0);
                    index++;

                    // Four times the bulge approximates the arc's included angle: b 0.5 gives d 2,
                    // nums 399, step 1/399 and sub-bulge tan(2/399/4). A bulge under 0.005 in size
                    // makes nums -1, so no samples are added.
                    double d = Math.Abs(b) * 4;//incriment angle
                    double arcLength = Math.Abs(d * 100);
                    int nums = (int)Math.Floor(arcLength) * 2 - 1;//每弧線的段數量

                    double h = (1 / (double)nums);
                    d = Math.Sign(b) * Math.Tan(d / nums / 4);
                    double p = (double)i + h;
                    Point3d pt = new Point3d();
                    // p runs from i+h up to i+1, the next vertex's parameter.
                    for (int j = 0; j < nums; j++)
                    {
                        pt = pl.GetPointAtParameter(p);
                        poly.AddVertexAt(index, pt.toPoint2D(), d, 0, 0);
                        p += h;
                        index++;
                    }

                }

                poly.Closed = pl.Closed;
            }
            catch (Exception) { }
            return poly;
        }





        public static void FilletAll(this Polyline pline, double radius)
        {
            // An open polyline has no corner at its first or last vertex, so the walk starts at 1
            // and stops before the last.
            int index = (pline.Closed) ? 0 : 1;

            // The bound is re-read each pass because FilletAt inserts vertices; adding its return
            // skips the inserted one.
            for (int i = index; i < pline.NumberOfVertices - index; )
            {
                i += 1 + pline.FilletAt(i, radius);
            }
        }

        public static int FilletAt(this Polyline pline, int index, double radius)
        {
            Document doc = Application.DocumentManager.MdiActiveDocument;
            Database db = doc.Database;
            Editor ed = doc.Editor;

            // At index 0 of a closed polyline the incoming edge is the closing segment.
            int prevIndex = ( (index == 0) && pline.Closed ) ? pline.NumberOfVertices - 1 : index - 1;

            if (pline.GetSegmentType(prevIndex) != SegmentType.Line || pline.GetSegmentType(index) > SegmentType.Line)
                return 0;

            LineSegment2d v = pline.GetLineSegment2dAt(prevIndex);
            LineSegment2d w = pline.GetLineSegment2dAt(index);
            // e1 points back along the incoming edge and e2 forward along the outgoing one, so dot
            // is the turning angle: π/2 at a right-angle corner.
            Vector2d e1 = v.StartPoint - v.EndPoint;
            Vector2d e2 = w.EndPoint -  w.StartPoint;
            double dot = (Math.PI - e1.GetAngleTo(e2));

            // Distance from the corner to each tangent point; a right angle with radius 2 gives
            // 2·tan(π/4) = 2.
            double l = radius * Math.Tan(dot / 2);
            if (l == 0 || l > v.Length || l > w.Length)
            {
                ed.WriteMessage("\nInvalid argument.");
                return 0;
            }

            Point2d start = v.EndPoint+ e1.GetNormal() * l;
            Point2d end1 = w.StartPoint + e2.GetNormal() * l;

            // Bulge is tan of a quarter of the included angle, 0.414 for a right angle; its sign
            // sets the arc's direction.
            double bulge = Math.Tan(dot / 4);

            if (IsCollinear(v.StartPoint, v.EndPoint, w.EndPoint))
            {
                bulge = -bulge;
            }

            // The corner shifts to index+1 and is moved to the outgoing tangent point, leaving two
            // vertices joined by the arc.
            pline.AddVertexAt(index, start, bulge, 0, 0);
            pline.SetPointAt(index + 1, end1);
            return 1;
        }







    }

}
