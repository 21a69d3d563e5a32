using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonLabelFlagSetter
    {
        internal static void Set(shpPolygon polygon, bool placeLabel) => polygon.placeLabel = placeLabel;
    }
}
