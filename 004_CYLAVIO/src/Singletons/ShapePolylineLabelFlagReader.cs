using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapePolylineLabelFlagReader
    {
        internal static bool HasLabelLayer(shpPolyLine polyLine) => polyLine.placeLabel;
    }
}
