/*
 * Stores a polyline as a list of 3D vertices plus per-vertex bulge values, and rebuilds a Teigha
 * Polyline from them whenever a geometric query is needed (area, length, centroid, offset, points
 * along it, reversal). The vertices and bulges lists are the shared state, and getPolyline is the
 * single conversion path that most methods go through. Bulges are applied only when both lists
 * have the same count; otherwise every segment is straight. getPolylinesAtPoints builds CutLine
 * segments from points on the curve, turned by an angle from the local segment direction and as
 * long as elevation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Teigha.DatabaseServices;
using Teigha.Geometry;
using CYLAVIO.Extensions;

namespace CYLAVIO.Models.Cadaster
{
    public class SP_Polyline : IDisposable
    {
        public SP_Polyline()
        {
            vertices = new Point3dCollection();
            bulges = new List<double>();
        }
        /// <summary>
        /// Leaves bulges empty, so for any non-empty point list the counts differ and getPolyline
        /// builds straight segments only.
        /// </summary>
        public SP_Polyline(List<Point3d> pnts)
        {
            vertices = new Point3dCollection();
            bulges = new List<double>();
            foreach (Point3d pnt in pnts) vertices.Add(pnt);
        }
        /// <summary>
        /// Copies one bulge per vertex, so the lists stay parallel and arcs survive the round trip;
        /// getPolyline takes closure from its parameter rather than from IsClosed.
        /// </summary>
        public SP_Polyline(Polyline pl)
        {
            vertices = new Point3dCollection();
            bulges = new List<double>();
            for (int i = 0; i < pl.NumberOfVertices; i += 1)
            {
                vertices.Add(pl.GetPointAtParameter(i));
                bulges.Add(pl.GetBulgeAt(i));
            }
            IsClosed = pl.Closed;
        }
        public Point3dCollection vertices { get; set; }
        public List<double> bulges { get; set; }
        public Point3d StartPoint { get; set; }
        public Point3d EndPoint { get; set; }
        public int ColorIndex { get; set; }
        public int signDist { get; set; }
        /// <summary>
        /// Sets the length of each CutLine made by getPolylinesAtPoints, which runs opposite the
        /// rotated direction when this is positive.
        /// </summary>
        public double elevation { get; set; }
        public bool IsClosed { get; set; }
        /// <summary>
        /// Gets the polylines at points.
        /// </summary>
        /// <param name="points">The points.</param>
        /// <param name="angle">The angle.</param>
        /// <returns></returns>
        public List<CutLine> getPolylinesAtPoints(Point3dCollection points, double angle = Math.PI / 2)
        {
            List<CutLine> res = new List<CutLine>();
            double a = angle;

            // Any exception, for example from a point that does not lie on the curve, skips that
            // point, so the result can hold fewer lines than points were given.
            foreach (Point3d bh in points)
            {
                CutLine pl_new = new CutLine();
                try
                {
                    Polyline pl = this.getPolyline(false);
                    
                    double par0 = pl.GetParameterAtPoint(bh);
                    // The integer part of the parameter is the segment index, so a parameter of
                    // 2.4 selects segment 2.
                    SegmentType seg_type = pl.GetSegmentType((int)par0);
                    if (seg_type == SegmentType.Line)
                    {
                        Line l = new Line(pl.GetLineSegmentAt((int)par0).StartPoint, pl.GetLineSegmentAt((int)par0).EndPoint);
                        Vector3d v1 = new Vector3d((l.EndPoint - l.StartPoint).X, (l.EndPoint - l.StartPoint).Y, 0);
                        v1 = v1.GetNormal();
                        // Rotates the unit direction counterclockwise by a; with a = π/2 the
                        // direction (1,0) becomes (0,1).
                        Vector3d v_per_new = new Vector3d(v1.X * Math.Cos(a) - v1.Y * Math.Sin(a), v1.X * Math.Sin(a) + v1.Y * Math.Cos(a), 0);
                        Vector3d v = v_per_new.GetNormal();
                        // The negative factor points the line away from the rotated direction:
                        // with bh at (10,10), direction (0,1) and elevation 5, endPoint is (10,5).
                        Point3d endPoint = bh + v * -(this.elevation);
                        pl_new = new CutLine(bh, endPoint);
                        res.Add(pl_new);
                    }
                    else if (seg_type == SegmentType.Arc)
                    {
                        // An arc has no single segment vector, so the chord between parameters 0.1
                        // before and after the point stands in for the tangent direction.
                        Point3d pnt1 = pl.GetPointAtParameter(par0 - 0.1);
                        Point3d pnt2 = pl.GetPointAtParameter(par0 + 0.1);
                        Line l = new Line(pnt1, pnt2);
                        Vector3d v1 = new Vector3d((l.EndPoint - l.StartPoint).X, (l.EndPoint - l.StartPoint).Y, 0);
                        v1 = v1.GetNormal();
                        Vector3d v_per_new = new Vector3d(v1.X * Math.Cos(a) - v1.Y * Math.Sin(a), v1.X * Math.Sin(a) + v1.Y * Math.Cos(a), 0);
                        Vector3d v = v_per_new.GetNormal();
                        Point3d endPoint = bh + v * -(this.elevation);
                        pl_new = new CutLine(bh, endPoint);
                        res.Add(pl_new);

                    }
                }
                catch (Exception)
                { continue; }

                
                
            }
            return res;

        }
        /// <summary>
        /// Reverses this instance.
        /// </summary>
        public void Reverse()
        {
            // Built open so that ReverseCurve does not involve a closing segment; the vertex order
            // and bulges are then read back in reversed form, and IsClosed is left as it was.
            Polyline pl = getPolyline(false);
            pl.ReverseCurve();
            vertices = new Point3dCollection();
            bulges = new List<double>();
            for (int i = 0; i < pl.NumberOfVertices; i += 1)
            {
                vertices.Add(pl.GetPointAtParameter(i));
                bulges.Add(pl.GetBulgeAt(i));
            }
        }

        /// <summary>
        /// Gets the point2d at.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public Point2d getPoint2dAt(int index)
        {
            // The Z coordinate is dropped.
            double x = this.vertices[index].X;
            double y = this.vertices[index].Y;
            return new Point2d(x, y);
        }

        /// <summary>
        /// Gets the bulge at.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public double getBulgeAt(int index)
        {
            return this.bulges[index];
        }
        /// <summary>
        /// Gets the area.
        /// </summary>
        /// <returns></returns>
        public double getArea()
        {
            double area = 0;
            // Built closed, so the area is taken as though the last vertex joins the first.
            Polyline pl = getPolyline();
            area = pl.Area;
            return area;
        }
        /// <summary>
        /// Gets the centroid.
        /// </summary>
        /// <returns></returns>
        public Point3d getCentroid()
        {
            Point3d pnt = new Point3d();
            Polyline pl = getPolyline();
            Centroid centroid = new Centroid();
            pnt = centroid.GetCentroid(pl);
            return pnt;
        }
        /// <summary>
        /// Gets the offset curves.
        /// </summary>
        /// <param name="offset">The offset.</param>
        /// <returns></returns>
        public SP_Polyline GetOffsetCurves(double offset)
        {
            SP_Polyline outline = new SP_Polyline();
            Polyline pl = getPolyline();
            // Only the first curve returned is kept, and the sign of offset decides which side it
            // lies on.
            Polyline pl_offs = pl.GetOffsetCurves(offset)[0] as Polyline;
            outline = new SP_Polyline(pl_offs);
            return outline;
        }
        public Polyline3d get3dPolyline()
        {
            // Uses the vertices only, so any bulges are lost and the result is open.
            return new Polyline3d(Poly3dType.SimplePoly, vertices, false);
        }
        /// <summary>
        /// Gets the polyline.
        /// </summary>
        /// <param name="closed">if set to <c>true</c> [closed].</param>
        /// <returns></returns>
        public Polyline getPolyline(bool closed = true)
        {
            Polyline plane = new Polyline();
            // Bulges are used only when there is exactly one per vertex; otherwise all of them are
            // set to zero.
            if (this.vertices.Count == this.bulges.Count)
            {
                for (int i = 0; i < this.vertices.Count; i = i + 1)
                {
                    // Start and end widths are zero; each vertex is appended at the current end.
                    plane.AddVertexAt(plane.NumberOfVertices, vertices[i].toPoint2D(), bulges[i], 0, 0);
                }
            }
            else
            {
                for (int i = 0; i < this.vertices.Count; i = i + 1)
                {
                    plane.AddVertexAt(plane.NumberOfVertices, vertices[i].toPoint2D(), 0, 0, 0);
                }
            }
            
            plane.Closed = closed;
            return plane;
        }
        /// <summary>
        /// Lengths this instance.
        /// </summary>
        /// <returns></returns>
        public double Length()
        {
            double length = 0;
            // Built closed, so the closing segment is included: (0,0), (3,0), (3,4) gives 3 + 4 +
            // 5 = 12.
            Polyline pl = getPolyline();
            length = pl.Length;
            return length;
        }
        /// <summary>
        /// Gets the point at parameter.
        /// </summary>
        /// <param name="d">The d.</param>
        /// <returns></returns>
        public Point3d GetPointAtDist(double d)
        {
            Point3d pnt = new Point3d();
            Polyline pl = getPolyline(false);
            // d is treated as a curve parameter, not a distance: the integer part picks the
            // segment and the fraction the position within it, so 1.5 gives the midpoint of a
            // straight second segment.
            pnt = pl.GetPointAtParameter(d);
            return pnt;
        }
        public void Dispose()
        {
            
        }
    }
}
