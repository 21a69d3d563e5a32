using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockEntryIdReader
    {
        internal static ObjectId GetBlockId(BlockEntry entry) => entry.blockId;
    }
}
