using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapePolylineLabelFlagReader
    {
        internal static bool ShouldPlaceLabel(shpPolyLine polyLine) => polyLine.placeLabel;
    }
}
