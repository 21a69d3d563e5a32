using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockReferenceNameReader
    {
        internal static string GetBlockName(BlockReference block) => block.Name;
        internal static string GetName(BlockReference block) => block.Name;
    }
}
