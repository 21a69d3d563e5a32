using System.Collections;

namespace Singletons
{
    internal static class BlockRecordEnumeratorMover
    {
        internal static bool MoveNext(IEnumerator enumerator) => enumerator.MoveNext();
    }
}
