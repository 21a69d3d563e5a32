using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockReferenceListCounter
    {
        internal static int Count(List<BlockReference> blocks) => blocks.Count;
        internal static int GetCount(List<BlockReference> blocks) => blocks.Count;
    }
}
