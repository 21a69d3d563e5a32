using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class SingletonHolder0082
    {
        internal static bool HasLabelLayer(shpPolyLine polyLine) => polyLine.placeLabel;
    }
}
