using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder11320
    {
        internal static bool MoveNext<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
