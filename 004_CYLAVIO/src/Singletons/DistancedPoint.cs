/*
 * Pairs a 2D point with its distance to another point, computed once at construction.
 */
using Teigha.Colors;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
	internal class DistancedPoint
	{
		public Point2d Point;

		public double Length;

		public DistancedPoint(Point2d point, Point2d otherPoint)
		{
			this.Point = point;
			Length = Point2dDistanceCalculator.Apply(ref point, otherPoint);
		}
	}
}
