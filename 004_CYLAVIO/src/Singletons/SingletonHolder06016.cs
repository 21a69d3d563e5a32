using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder06016
    {
        internal static bool MoveNextLevel<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
