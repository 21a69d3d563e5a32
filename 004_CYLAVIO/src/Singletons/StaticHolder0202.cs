using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class StaticHolder0202
    {
        internal static string GetLabelLayer(shpPolyLine polyLine) => polyLine.labelLayer;
    }
}
