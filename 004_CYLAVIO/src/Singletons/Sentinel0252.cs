using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Sentinel0252
    {
        internal static int GetColorIndex(lineEntry entry) => entry.colorIndex;
    }
}
