using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockReferenceListAdder
    {
        internal static void Add(List<BlockReference> blocks, BlockReference block) => blocks.Add(block);
    }
}
