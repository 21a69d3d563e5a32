using System.Collections.Generic;

namespace Singletons
{
    internal static class ListEnumeratorAdvancer
    {
        internal static bool MoveNext<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
