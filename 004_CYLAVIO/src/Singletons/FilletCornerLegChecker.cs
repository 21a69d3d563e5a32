using CYLAVIO.Models;
using Teigha.Geometry;

namespace Singletons
{
    internal static class FilletCornerLegChecker
    {
        /// <summary>Whether the point lies (in plan) on one of the corner's two legs, from the corner to each leg's far end.</summary>
        internal static bool Evaluate(corner filletCorner, double tolerance, Point3d point)
        {
            Point2d p = new Point2d(point.X, point.Y);
            return OnLeg(filletCorner.pointOfIntersection, filletCorner.pt1, p) || OnLeg(filletCorner.pointOfIntersection, filletCorner.pt2, p);
        }

        private static bool OnLeg(Point2d a, Point2d b, Point2d p)
        {
            Vector2d ab = b - a, ap = p - a;
            double length = ab.Length;
            if (length == 0) return p.GetDistanceTo(a) <= Tolerance.Global.EqualPoint;
            double along = ap.DotProduct(ab) / length;
            return along >= -Tolerance.Global.EqualPoint && along <= length + Tolerance.Global.EqualPoint
                && System.Math.Abs(ab.X * ap.Y - ab.Y * ap.X) / length <= Tolerance.Global.EqualPoint;
        }
    }
}
