using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockReferenceListItemGetter
    {
        internal static BlockReference ElementAt(List<BlockReference> list, int index) => list[index];
    }
}
