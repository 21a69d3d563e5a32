/*
 * Picks one of two point collections by how close their elevation range ends lie to a reference
 * level, then returns a pair for the picked collection: the result of
 * PointCollectionAreaCalculator, and that same result multiplied by a mean-elevation factor. Both
 * overloads use the same selection test, with thresholds and flags read from ResourceConstants by
 * offset. They differ only in how the factor is computed.
 */
using Teigha.Geometry;

namespace Singletons
{
    internal partial class CrossSectionDrawer
    {
        public static (double, double) ComputeRange(Point3dCollection firstPoints, Point3dCollection secondPoints, double level, bool option)
        {
            // Only firstEnd and secondStart feed the selection test below, each measured against
            // level.
            var (firstStart, firstEnd) = PointElevationRangeCalculator.Compute(firstPoints);
            var (secondStart, secondEnd) = PointElevationRangeCalculator.Compute(secondPoints);

            // These starting values are replaced in both branches, so they never reach the return.
            double baseValue = ResourceConstants.ReadDouble(132112);
            double scaledValue = ResourceConstants.ReadDouble(132120);

            // If firstEnd lies farther from level than the stored threshold, the stored integer
            // alone decides the branch. Otherwise the branch depends on whether secondStart's
            // distance exceeds its own threshold, compared against another stored integer. A
            // nonzero result selects firstPoints.
            if ((!(AbsoluteValueCalculator.Compute(firstEnd - level) <= ResourceConstants.ReadDouble(132128)) ?
                ResourceConstants.ReadInt32(132148) :
                ((!(AbsoluteValueCalculator.Compute(secondStart - level) <= ResourceConstants.ReadDouble(132136)) ? 1 : 0) == ResourceConstants.ReadInt32(132144) ? 1 : 0)) != 0)
            {
                baseValue = PointCollectionAreaCalculator.Compute(firstPoints);
                // The option flag is passed through unchanged to the factor calculation.
                double factor = MeanElevationAboveBelowCalculator.Compute(firstPoints, level, option);
                scaledValue = factor * PointCollectionAreaCalculator.Compute(firstPoints);
            }
            else
            {
                baseValue = PointCollectionAreaCalculator.Compute(secondPoints);
                double factor = MeanElevationAboveBelowCalculator.Compute(secondPoints, level, option);
                scaledValue = factor * PointCollectionAreaCalculator.Compute(secondPoints);
            }

            return (baseValue, scaledValue);
        }
        /// <summary>
        /// Uses the same selection as the overload above with its own resource offsets, but the
        /// factor comes from PointMeanElevationCalculator and takes no option.
        /// </summary>
        public static (double, double) ComputeRange(Point3dCollection firstPoints, Point3dCollection secondPoints, double level)
        {
            var (firstStart, firstEnd) = PointElevationRangeCalculator.Compute(firstPoints);
            var (secondStart, secondEnd) = PointElevationRangeCalculator.Compute(secondPoints);

            double baseValue = ResourceConstants.ReadDouble(132152);
            double scaledValue = ResourceConstants.ReadDouble(132160);

            if ((!(AbsoluteValueCalculator.Compute(firstEnd - level) <= ResourceConstants.ReadDouble(132168)) ?
                ResourceConstants.ReadInt32(132188) :
                ((!(AbsoluteValueCalculator.Compute(secondStart - level) <= ResourceConstants.ReadDouble(132176)) ? 1 : 0) == ResourceConstants.ReadInt32(132184) ? 1 : 0)) != 0)
            {
                baseValue = PointCollectionAreaCalculator.Compute(firstPoints);
                double factor = PointMeanElevationCalculator.Compute(firstPoints, level);
                scaledValue = factor * PointCollectionAreaCalculator.Compute(firstPoints);
            }
            else
            {
                // Mirrors the first branch using secondPoints.
                baseValue = PointCollectionAreaCalculator.Compute(secondPoints);
                double factor = PointMeanElevationCalculator.Compute(secondPoints, level);
                scaledValue = factor * PointCollectionAreaCalculator.Compute(secondPoints);
            }

            return (baseValue, scaledValue);
        }
    }
}
