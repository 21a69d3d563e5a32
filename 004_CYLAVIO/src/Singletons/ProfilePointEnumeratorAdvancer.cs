using System.Collections.Generic;

namespace Singletons
{
    internal static class ProfilePointEnumeratorAdvancer
    {
        internal static bool MoveNext<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
