using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LegendLineLayerNameGetter
    {
        internal static string GetName(lineEntry entry) => entry.LayerName;
    }
}
