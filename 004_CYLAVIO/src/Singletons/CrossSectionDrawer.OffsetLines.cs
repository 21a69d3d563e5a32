/*
 * Builds a line through a base point that runs parallel to a reference line given by two points.
 * Each overload first makes a temporary line from the reference points' X and Y, takes its bearing
 * from GetLineBearing, and then steps from the base point along that direction with Cos and Sin.
 * All Z values come from ResourceConstants.
 */
using Teigha.Geometry;
using Teigha.DatabaseServices;
namespace Singletons
{
    internal partial class CrossSectionDrawer
    {
        /// <summary>
        /// The result spans offset on each side of basePoint, so it is 2*offset long. A negative
        /// offset swaps the ends, and zero puts both ends on basePoint.
        /// </summary>
        public static Line CreateOffsetLine(Point3d basePoint,
       double offset, Point3d lineStart,
       Point3d lineEnd)
        {
            Point3d startPoint = new Point3d();
            // Only X and Y of the reference points are kept, so the bearing comes from their plan
            // projection.
            Point3dAssigner.Set(ref startPoint, Point3dPlanarCoordinateReader.GetX
            (ref lineStart), Point3dYReader.GetY
            (ref lineStart), ResourceConstants.ReadDouble(137924));
            Point3d endPoint = new Point3d();
            Point3dAssigner.Set(ref endPoint, Point3dPlanarCoordinateReader.GetX
            (ref lineEnd), Point3dYReader.GetY
            (ref lineEnd), ResourceConstants.ReadDouble(137932));
            Line line = Point3dLineFactory.CreateLine(startPoint, endPoint);
            // This line exists only to get the bearing. The angle goes into Cos and Sin, so it is
            // read as radians.
            double angle = GetLineBearing(line);
            double firstX, firstY, secondX, secondY;
            double baseX = Point3dPlanarCoordinateReader.GetX(ref basePoint);
            double baseY = Point3dYReader.GetY(ref basePoint);
            // With base (10,5), offset 2 and angle 0, this gives start (12,5) and end (8,5).
            firstX = baseX + offset * System.Math.Cos(angle);
            firstY = baseY + offset * System.Math.Sin(angle);
            secondX = baseX - offset * System.Math.Cos(angle);
            secondY = baseY - offset * System.Math.Sin(angle);
            // The reference point variables are reused here for the new ends, and line is rebuilt
            // from them.
            Point3dAssigner.Set(ref startPoint, firstX, firstY, ResourceConstants.ReadDouble(137940));
            Point3dAssigner.Set(ref endPoint, secondX, secondY, ResourceConstants.ReadDouble(137948));
            line = Point3dLineFactory.CreateLine(startPoint, endPoint);
            return line;
        }
        /// <summary>
        /// Same as the overload above, but each side has its own length.
        /// </summary>
        public static Line CreateOffsetLine(Point3d basePoint, double leftOffset, double rightOffset,
      Point3d lineStart, Point3d lineEnd)
        {
            Point3d startPoint = new Point3d();
            Point3dAssigner.Set(ref startPoint, Point3dPlanarCoordinateReader.GetX
            (ref lineStart), Point3dYReader.GetY
            (ref lineStart), ResourceConstants.ReadDouble(137956));
            Point3d endPoint = new Point3d();
            Point3dAssigner.Set(ref endPoint, Point3dPlanarCoordinateReader.GetX
            (ref lineEnd), Point3dYReader.GetY
            (ref lineEnd), ResourceConstants.ReadDouble(137964));
            Line line = Point3dLineFactory.CreateLine(startPoint, endPoint);
            double angle = GetLineBearing(line);
            double firstX, firstY, secondX, secondY;
            double baseX = Point3dPlanarCoordinateReader.GetX(ref basePoint);
            double baseY = Point3dYReader.GetY(ref basePoint);
            // With base (10,5), leftOffset 3, rightOffset 1 and angle 0, the start is (13,5) and
            // the end is (9,5).
            firstX = baseX + leftOffset * System.Math.Cos(angle);
            firstY = baseY + leftOffset * System.Math.Sin(angle);
            secondX = baseX - rightOffset * System.Math.Cos(angle);
            secondY = baseY - rightOffset * System.Math.Sin(angle);
            Point3dAssigner.Set(ref startPoint, firstX, firstY, ResourceConstants.ReadDouble(137972));
            Point3dAssigner.Set(ref endPoint, secondX, secondY, ResourceConstants.ReadDouble(137980));
            line = Point3dLineFactory.CreateLine(startPoint, endPoint);
            return line;
        }
    }
}
