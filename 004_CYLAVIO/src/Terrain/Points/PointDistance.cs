/*
 * Pairs a 2D point with its distance to a second point, measured once at construction.
 */
using Teigha.Geometry;

namespace Terrain.Points
{
    internal class PointDistance
    {
        public Point2d Origin;
        public double distance;
        public PointDistance(Point2d a, Point2d b)
        {
            Origin = a;
            distance = a.GetDistanceTo(b);
        }
    }
}
