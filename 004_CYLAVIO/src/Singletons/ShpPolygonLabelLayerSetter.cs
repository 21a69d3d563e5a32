using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolygonLabelLayerSetter
    {
        internal static void Set(shpPolygon polygon, string layer) => polygon.labelLayer = layer;
    }
}
