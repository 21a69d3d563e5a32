using System.Collections;

namespace Singletons
{
    internal static class EnumeratorMoveNextCaller
    {
        internal static bool MoveNext2(IEnumerator enumerator) => enumerator.MoveNext();
    }
}
