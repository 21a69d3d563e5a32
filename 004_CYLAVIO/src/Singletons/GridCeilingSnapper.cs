using CYLAVIO;

namespace Singletons
{
    internal static class GridCeilingSnapper
    {
        // the first grid value at or above the origin
        internal static double SnapToGrid(double value, double interval) => GEOM.getNearestToIntegerCieling(value, interval);
    }
}
