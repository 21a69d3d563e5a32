using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class BlockEntryEnumeratorMover
    {
        internal static bool MoveNext(ref List<BlockEntry>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
