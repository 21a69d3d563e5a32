using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class HatchEntryColorIndexReader
    {
        internal static int GetColorIndex(HatchEntry entry) => entry.colorIndex;
    }
}
