using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Teigha.Geometry;
using System.Windows.Documents;
using System.Windows.Controls;
using Teigha.DatabaseServices;
using System.Web.UI;


namespace CYLAVIO.Extensions
{
    /// <summary>
    /// Extension helpers over Teigha geometry; every method builds new points or entities and
    /// leaves its inputs unchanged.
    /// </summary>
    public static class Point3dExtension
    {
        /// <summary>  
        /// Gets the extents of a series of Point3d objects.  
        /// </summary>  
        /// <param name="points">List of Point3d objects.</param>  
        /// <returns>Extents3d representing the bounding box.</returns>  
        public static Extents3d getExtents(this List<Point3d> points)
        {
            // An empty list also throws ArgumentNullException, so callers cannot tell it apart
            // from null by exception type.
            if (points == null || points.Count == 0)
                throw new ArgumentNullException(nameof(points));

            // All six bounds start at the first point, so a single-point list gives zero-size
            // extents at that point.
            double xmin, ymin, zmin, xmax, ymax, zmax;

            var p = points[0];
            xmin = p.X; // Initialize min x with the x-coordinate of the first point  
            p = points[0];
            ymin = p.Y; // Initialize min y with the y-coordinate of the first point  
            p = points[0];
            zmin = p.Z; // Initialize min z with the z-coordinate of the first point  

            p = points[0];
            xmax = p.X; // Initialize max x with the x-coordinate of the first point  
            p = points[0];
            ymax = p.Y; // Initialize max y with the y-coordinate of the first point  
            p = points[0];
            zmax = p.Z; // Initialize max z with the z-coordinate of the first point  

            // Iterate through all the points to find min and max coordinates  
            foreach (var point in points)
            {
                if (point.X < xmin)
                    xmin = point.X; // Update min x  
                if (point.Y < ymin)
                    ymin = point.Y; // Update min y  
                if (point.Z < zmin)
                    zmin = point.Z; // Update min z  

                if (point.X > xmax)
                    xmax = point.X; // Update max x  
                if (point.Y > ymax)
                    ymax = point.Y; // Update max y  
                if (point.Z > zmax)
                    zmax = point.Z; // Update max z  
            }

            // Create the Extents3d object using the found min and max points  
            return new Extents3d(new Point3d(xmin, ymin, zmin), new Point3d(xmax, ymax, zmax)); // Return  
        }
        /// <summary>
        /// Throws like getExtents on a null or empty list.
        /// </summary>
        public static Point3d getMinPoint(this List<Point3d> points)
        {
            var ext = points.getExtents();
            return ext.MinPoint;
        }
        public static Point3d getMaxPoint(this List<Point3d> points)
        {
            var ext=points.getExtents();
            return ext.MaxPoint;
        }

        /// <summary>
        /// Each point loses its Z, and every vertex gets bulge 0 and widths 0, so the result has
        /// only straight segments.
        /// </summary>
        public static Polyline ConvertToPolyline(this List<Point3d> pnts,bool close=false) {
            Polyline line = new Polyline();
            // An empty list gives a polyline with no vertices.
            for (int i = 0; i < pnts.Count; i += 1)
            {
                // Appending at NumberOfVertices keeps the vertices in list order.
                line.AddVertexAt(line.NumberOfVertices,pnts[i].toPoint2D(),0,0,0);
            }
            // Closing adds the segment from the last vertex back to the first without repeating
            // the first point.
            line.Closed = close;
            return line;
        }

        public static Point3d SetZ(this Point3d p,double z) {
            return new Point3d(p.X, p.Y, z);
        }

        public static Point3d toPoint3D(this Point2d p) => new Point3d(p.X, p.Y, 0);

        /// <summary>
        /// Returns a new list with each Z lowered by d; X and Y are kept. For example, (1, 2, 5)
        /// with d = 2 becomes (1, 2, 3).
        /// </summary>
        public static List<Point3d> substract(this List<Point3d> pnts, double d)
        {
            List<Point3d> res = new List<Point3d>();
            foreach (var pnt in pnts) {
                res.Add(new Point3d(pnt.X, pnt.Y, pnt.Z - d));
            }
            return res;
        }

        /// <summary>
        /// Only Line, Polyline and Arc are tested; any other entity type returns false.
        /// </summary>
        public static bool isPointOnEntity(this Point3d p,Entity ent) {
            bool returnVal = false;
            try
            {
                if (ent is Line)
                {
                    var l = ent as Line;
                    // Passing false keeps the curve unextended, so a point on the extension past an
                    // end does not count as on the entity.
                    var nrrPnt = l.GetClosestPointTo(p, false);
                    // Both tolerances are 1e-6, so a point 1e-7 off the curve still counts as on
                    // it.
                    if (nrrPnt.IsEqualTo(p, new Tolerance(1e-6, 1e-6)))
                        returnVal = true;

                }
                else if (ent is Polyline)
                {
                    // Check if the point is on a Polyline  
                    var l = ent as Polyline;
                    var nrrPnt = l.GetClosestPointTo(p, false);
                    if (nrrPnt.IsEqualTo(p, new Tolerance(1e-6, 1e-6)))
                        returnVal = true;
                }
                else if (ent is Arc)
                {
                    // Check if the point is on an Arc  
                    Arc arc = ent as Arc;
                    var nrrPnt = arc.GetClosestPointTo(p, false);
                    if (nrrPnt.IsEqualTo(p, new Tolerance(1e-6, 1e-6)))
                        returnVal = true;
                }
            }
            catch (Teigha.Runtime.Exception)
            {
                // A geometry error from the closest-point query is reported as not on the entity,
                // not passed on.
                returnVal = false;
            }

            // Return false if the point does not lie on the entity  
            return returnVal;
        }

        public static Point2d toPoint2D(this Point3d p) {
            return new Point2d(p.X, p.Y);
        }

        /// <summary>
        /// Returns the endpoint opposite p on a line, polyline or arc. If p matches neither end, or
        /// the type is another one, the result is the origin (0, 0, 0).
        /// </summary>
        public static Point3d getOtherPnt(this Point3d p,Entity ent) 
        {
            Point3d otherPnt = new Point3d();

            if (ent is Line) 
            {
                Line l = ent as Line;
                // Uses the default tolerance of IsEqualTo, not the 1e-6 tolerance used in
                // isPointOnEntity.
                if (p.IsEqualTo(l.StartPoint)) 
                {
                    otherPnt =l.EndPoint;
                }
                else if (p.IsEqualTo(l.EndPoint)) 
                {
                    otherPnt = l.StartPoint;
                }
            }
            else if (ent is Polyline)
            {
                Polyline pl = ent as Polyline;
                // Only the first and last vertices are compared; a match at an inner vertex falls
                // through to the origin.
                if (p.IsEqualTo(pl.GetPoint3dAt(0))) 
                {
                    otherPnt = pl.GetPoint3dAt(pl.NumberOfVertices-1);
                }
                else if(p.IsEqualTo(pl.GetPoint3dAt(pl.NumberOfVertices-1))) 
                {
                    otherPnt = pl.GetPoint3dAt(0);
                }
            }
            else if (ent is Arc) 
            {
                Arc arc = ent as Arc;
                if (p.IsEqualTo(arc.StartPoint))
                {
                    otherPnt = arc.EndPoint;
                }
                else if (p.IsEqualTo(arc.EndPoint)) 
                {
                    otherPnt = arc.StartPoint;
                }
            }

            return otherPnt;
        }
    }
}
