using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolylineLayerReader
    {
        internal static string GetLayer(shpPolyLine polyLine) => polyLine.featureLayer;
    }
}
