using System.Collections.Generic;

namespace Singletons
{
    internal static class StringListEnumeratorAdvancer
    {
        internal static bool MoveNext(ref List<string>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
