using System.Collections.Generic;

namespace Singletons
{
    internal static class LevelEnumeratorAdvancer
    {
        internal static bool MoveNextLevel<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
