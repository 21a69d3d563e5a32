using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LineEntryColorIndexReader
    {
        internal static int GetColorIndex(lineEntry entry) => entry.colorIndex;
    }
}
