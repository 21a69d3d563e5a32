using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpPolylineLabelLayerGetter
    {
        internal static string GetLabelLayer(shpPolyLine polyLine) => polyLine.labelLayer;
    }
}
