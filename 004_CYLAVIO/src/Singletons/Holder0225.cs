using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Holder0225
    {
        internal static int GetColorIndex(HatchEntry entry) => entry.colorIndex;
    }
}
