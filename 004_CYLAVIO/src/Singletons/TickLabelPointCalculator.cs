using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class TickLabelPointCalculator
    {
        // The point beyond the tick's end, further along the tick by the offset.
        internal static Point3d GetLabelPoint(Line tick, double offset) => tick.EndPoint + tick.Delta.GetNormal() * offset;
    }
}
