/*
 * Extension helpers for lines, polylines, arcs and other curves. They move a line end to a point,
 * read the first and last points of a few entity types, and turn several entity kinds into a
 * single Polyline. Unsupported or degenerate input is not rejected: the methods fall back to a
 * default Point3d or an empty Polyline, so callers must check the result instead of catching an
 * exception.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;

namespace CYLAVIO.Extensions
{
    public static class EntityExtensions
    {
        /// <summary>
        /// Only affects Line entities; every other type is left unchanged without any signal.
        /// </summary>
        public static void ExtendToPoint(this Entity ent, Point3d p)
        {
            if (ent is Line)
            {
                Line line = ent as Line;
                double d1 = p.DistanceTo(line.StartPoint);
                double d2 = p.DistanceTo(line.EndPoint);

                // Moves whichever end is closer to p, so a line from (0,0) to (10,0) extended to
                // (12,0) gets EndPoint (12,0). When p is equally far from both ends, neither
                // branch runs and the line is unchanged.
                if (d1 < d2)
                {
                    line.StartPoint = p;
                }
                else if (d2 < d1)
                {
                    line.EndPoint = p;
                }
            }
        }

        /// <summary>
        /// Returns a default Point3d for any type other than Polyline, Line or Arc, so an
        /// unsupported entity cannot be told apart from one starting at that point.
        /// </summary>
        public static Point3d StartPoint(this Entity ent)
        {
            Point3d p = new Point3d();

            if(ent is Polyline)
            {
                Polyline pline = ent as Polyline;
                p = pline.GetPoint3dAt(0);
            }
            else if(ent is Line)
            {
                Line pline = ent as Line;
                p = pline.StartPoint;
            }
            else if (ent is Arc)
            {
                Arc pline = ent as Arc;
                p = pline.StartPoint;
            }

            return p;
        }

        public static Point3d EndPoint(this Entity ent)
        {
            Point3d p = new Point3d();

            if (ent is Polyline)
            {
                Polyline pline = ent as Polyline;
                // The last vertex is at index NumberOfVertices - 1; for a closed polyline this is
                // not the start point repeated.
                p = pline.GetPoint3dAt(pline.NumberOfVertices - 1);
            }
            else if (ent is Line)
            {
                Line pline = ent as Line;
                p = pline.EndPoint;
            }
            else if (ent is Arc)
            {
                Arc pline = ent as Arc;
                p = pline.EndPoint;
            }

            return p;
        }

        /// <summary>
        /// Returns a new empty Polyline when the entity type is not listed, or when a guard rejects
        /// it (zero radius, zero length, non-positive radius ratio).
        /// </summary>
        public static Polyline ConvertToPOlyline(this Entity ent)
        {
            Polyline pline = new Polyline();

            switch (ent)
            {
                case Circle circle:

                    if (circle.Radius > 0)
                    {
                        pline = circle.ToPolyline();
                    }
                    break;

                case Line line:

                    if (line.Length != 0)
                    {
                        pline = line.toPolyline();
                    }
                    break;

                case Ellipse ellipse:

                    if (ellipse.RadiusRatio > 0)
                    {
                        pline = ellipse.Ellipse2Polyline();
                    }
                    break;

                case Spline spline:
                    try
                    {
                        var c = spline.ToPolyline();
                        if (c is Polyline)
                        {
                            // The conversion result is cloned, and the temporary it came from is
                            // disposed once the copy exists.
                            pline = (Polyline)((c as Polyline).Clone());
                            c.Dispose();
                        }
                    }
                    catch
                    {
                        // Any exception from the spline conversion is swallowed, and an empty
                        // Polyline comes back in its place.
                        return new Polyline();
                    }
                    break;

                case Arc arc:

                    // Unlike the other cases, arcs have no degenerate-input guard or exception
                    // handling here.
                    pline = arc.Spline.ToPolyline();
                    break;

                case Region reg:
                    try
                    {
                        var x = reg.toPolyline(true);
                        if (x != null) pline = x;
                    }
                    finally
                    {
                        // The region passed in is disposed on every path through this case, so the
                        // caller must not use it after this call.
                        reg?.Dispose();
                    }
                    break;

                case Polyline2d polyline2d:
                    try
                    {
                        var s = polyline2d.Spline;
                        try
                        {
                            var c = s.ToPolyline();
                            var p = c as Polyline;
                            if (p is not null)
                            {
                                pline = (Polyline)p.Clone();
                                c.Dispose();
                            }
                        }
                        finally
                        {
                            // The spline taken from the 2D polyline is disposed even when
                            // conversion fails; that failure then reaches the outer catch and
                            // yields an empty Polyline.
                            s?.Dispose();
                        }
                    }
                    catch
                    {
                        return new Polyline();
                    }
                    break;
            }

            return pline;
        }
    }
}
