using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder20
    {
        internal static bool MoveNext<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
