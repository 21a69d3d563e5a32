using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class HatchEntryLayerGetter
    {
        internal static string GetLayer(HatchEntry entry) => entry.LayerName;
    }
}
