using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class BlockEntryNameGetter
    {
        internal static string GetName(BlockEntry entry) => entry.name;
    }
}
