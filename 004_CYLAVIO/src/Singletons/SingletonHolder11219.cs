using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder11219
    {
        internal static T GetCurrent<T>(ref List<T>.Enumerator enumerator) => enumerator.Current;
    }
}
