using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolylineLayerSetter
    {
        internal static void SetLayer(shpPolyLine polyLine, string layer) => polyLine.featureLayer = layer;
    }
}
