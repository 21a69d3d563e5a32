using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class StateHolder127
    {
        internal static void Set(shpPolygon polygon, bool placeLabel) => polygon.placeLabel = placeLabel;
    }
}
