using System.Collections;

namespace Singletons
{
    internal static class NonGenericEnumeratorAdvancer
    {
        internal static bool MoveNext(IEnumerator enumerator) => enumerator.MoveNext();
    }
}
