using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class StaticHolder1254
    {
        internal static void SetLayer(shpPolyLine polyLine, string layer) => polyLine.featureLayer = layer;
    }
}
