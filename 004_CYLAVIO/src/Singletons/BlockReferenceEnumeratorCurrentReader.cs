using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class BlockReferenceEnumeratorCurrentReader
    {
        internal static BlockReference GetCurrent(ref List<BlockReference>.Enumerator enumerator) => enumerator.Current;
    }
}
