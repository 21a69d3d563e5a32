using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder04812
    {
        internal static bool MoveNext<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
