using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class Sentinel1092
    {
        internal static string GetLayer(shpPolyLine polyLine) => polyLine.featureLayer;
    }
}
