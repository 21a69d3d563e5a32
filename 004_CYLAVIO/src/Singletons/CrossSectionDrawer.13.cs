using Teigha.Geometry;
using Teigha.DatabaseServices;
namespace Singletons
{
    internal partial class CrossSectionDrawer
    {
        /// <summary>
        /// Builds a line through basePoint with the same bearing as the lineStart–lineEnd line,
        /// reaching offset to each side. Only the reference line's direction is used, not its
        /// position.
        /// </summary>
        public static Line CreateOffsetLine(Point3d basePoint,
       double offset, Point3d lineStart,
       Point3d lineEnd)
        {
            // This temporary line exists only to measure the bearing. Its points are then reused
            // for the result.
            Point3d startPoint = new Point3d();
            SingletonHolder07616.cb2603c5fecef6b8f9effeb25ba4bab3c(ref startPoint, InstanceHolder0562.cb2603c5fecef6b8f9effeb25ba4bab3c
            (ref lineStart), SingletonHolder1395.cb2603c5fecef6b8f9effeb25ba4bab3c
            (ref lineStart), ResourceConstants.ReadDouble(137924));
            Point3d endPoint = new Point3d();
            SingletonHolder07616.cb2603c5fecef6b8f9effeb25ba4bab3c(ref endPoint, InstanceHolder0562.cb2603c5fecef6b8f9effeb25ba4bab3c
            (ref lineEnd), SingletonHolder1395.cb2603c5fecef6b8f9effeb25ba4bab3c
            (ref lineEnd), ResourceConstants.ReadDouble(137932));
            Line line = NookToken.cb2603c5fecef6b8f9effeb25ba4bab3c(startPoint, endPoint);
            // Both end-point calculations depend on this angle, so the result follows the
            // reference line's direction from lineStart to lineEnd.
            double angle = GetLineBearing(line);
            double firstX, firstY, secondX, secondY;
            double baseX = InstanceHolder0562.cb2603c5fecef6b8f9effeb25ba4bab3c(ref basePoint);
            double baseY = SingletonHolder1395.cb2603c5fecef6b8f9effeb25ba4bab3c(ref basePoint);
            // The first point moves forward from basePoint and the second moves back by the same
            // amount. With an offset of 0, both get basePoint's X and Y. A negative offset swaps
            // the sides.
            firstX = baseX + offset * SingletonHolder243.cb2603c5fecef6b8f9effeb25ba4bab3c(angle);
            firstY = baseY + offset * InstanceHolder0257.cb2603c5fecef6b8f9effeb25ba4bab3c(angle);
            secondX = baseX - offset * SingletonHolder243.cb2603c5fecef6b8f9effeb25ba4bab3c(angle);
            secondY = baseY - offset * InstanceHolder0257.cb2603c5fecef6b8f9effeb25ba4bab3c(angle);
            // This overwrites the reference points, so the line built below no longer relates to
            // lineStart or lineEnd.
            SingletonHolder07616.cb2603c5fecef6b8f9effeb25ba4bab3c(ref startPoint, firstX, firstY, ResourceConstants.ReadDouble(137940));
            SingletonHolder07616.cb2603c5fecef6b8f9effeb25ba4bab3c(ref endPoint, secondX, secondY, ResourceConstants.ReadDouble(137948));
            line = NookToken.cb2603c5fecef6b8f9effeb25ba4bab3c(startPoint, endPoint);
            return line;
        }
        /// <summary>
        /// Same as the other overload, but each side has its own distance. leftOffset goes forward
        /// along the bearing and rightOffset goes back.
        /// </summary>
        public static Line CreateOffsetLine(Point3d basePoint, double leftOffset, double rightOffset,
      Point3d lineStart, Point3d lineEnd)
        {
            Point3d startPoint = new Point3d();
            SingletonHolder07616.cb2603c5fecef6b8f9effeb25ba4bab3c(ref startPoint, InstanceHolder0562.cb2603c5fecef6b8f9effeb25ba4bab3c
            (ref lineStart), SingletonHolder1395.cb2603c5fecef6b8f9effeb25ba4bab3c
            (ref lineStart), ResourceConstants.ReadDouble(137956));
            Point3d endPoint = new Point3d();
            SingletonHolder07616.cb2603c5fecef6b8f9effeb25ba4bab3c(ref endPoint, InstanceHolder0562.cb2603c5fecef6b8f9effeb25ba4bab3c
            (ref lineEnd), SingletonHolder1395.cb2603c5fecef6b8f9effeb25ba4bab3c
            (ref lineEnd), ResourceConstants.ReadDouble(137964));
            Line line = NookToken.cb2603c5fecef6b8f9effeb25ba4bab3c(startPoint, endPoint);
            double angle = GetLineBearing(line);
            double firstX, firstY, secondX, secondY;
            double baseX = InstanceHolder0562.cb2603c5fecef6b8f9effeb25ba4bab3c(ref basePoint);
            double baseY = SingletonHolder1395.cb2603c5fecef6b8f9effeb25ba4bab3c(ref basePoint);
            firstX = baseX + leftOffset * SingletonHolder243.cb2603c5fecef6b8f9effeb25ba4bab3c(angle);
            firstY = baseY + leftOffset * InstanceHolder0257.cb2603c5fecef6b8f9effeb25ba4bab3c(angle);
            // rightOffset is subtracted, so a positive value lands opposite leftOffset. Passing
            // equal values matches the single-offset overload.
            secondX = baseX - rightOffset * SingletonHolder243.cb2603c5fecef6b8f9effeb25ba4bab3c(angle);
            secondY = baseY - rightOffset * InstanceHolder0257.cb2603c5fecef6b8f9effeb25ba4bab3c(angle);
            SingletonHolder07616.cb2603c5fecef6b8f9effeb25ba4bab3c(ref startPoint, firstX, firstY, ResourceConstants.ReadDouble(137972));
            SingletonHolder07616.cb2603c5fecef6b8f9effeb25ba4bab3c(ref endPoint, secondX, secondY, ResourceConstants.ReadDouble(137980));
            line = NookToken.cb2603c5fecef6b8f9effeb25ba4bab3c(startPoint, endPoint);
            return line;
        }
    }
}
