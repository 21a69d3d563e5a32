using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace CYLAVIO.Extensions
{
    /// <summary>
    /// Curve, line and point helpers that the extension classes call.
    /// </summary>
    public static class CurveExtensions
    {
        /// <summary>Closes the polyline made from a curve whose ends meet.</summary>
        public static void GripClose(this Curve curve, Polyline pline)
        {
            if (curve.StartPoint.IsEqualTo(curve.EndPoint))
                pline.Closed = true;
        }

        /// <summary>Runs the nearer end of the line on to the point.</summary>
        public static void Extend(this Line line, Point3d toPoint)
        {
            line.Extend(line.StartPoint.DistanceTo(toPoint) < line.EndPoint.DistanceTo(toPoint), toPoint);
        }

        public static Point3d getFarthestEndPoint(this Point3d p, Line line)
        {
            return p.DistanceTo(line.StartPoint) >= p.DistanceTo(line.EndPoint) ? line.StartPoint : line.EndPoint;
        }

        /// <summary>True when the point lies on the line between its ends.</summary>
        public static bool IsOnLine(this Point3d p, Line line)
        {
            return line.GetClosestPointTo(p, false).IsEqualTo(p);
        }

        /// <summary>Length of the path through the points in order.</summary>
        public static double Length(this Point3dCollection pts)
        {
            double length = 0;
            for (int i = 1; i < pts.Count; i++)
                length += pts[i - 1].DistanceTo(pts[i]);
            return length;
        }

        /// <summary>The points taken from the polyline's own coordinate system to world coordinates.</summary>
        public static Point3dCollection globalizeIntersections(this Polyline pl, Point3dCollection pts)
        {
            Point3dCollection result = new Point3dCollection();
            foreach (Point3d p in pts)
                result.Add(p.TransformBy(pl.Ecs));
            return result;
        }

        public static Point3dCollection Points(this Polyline3d pline)
        {
            Point3dCollection result = new Point3dCollection();
            for (int i = 0; i <= (int)pline.EndParam; i++)
                result.Add(pline.GetPointAtParameter(i));
            return result;
        }
    }
}
