using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder12422
    {
        internal static T GetCurrent<T>(ref List<T>.Enumerator enumerator) => enumerator.Current;
    }
}
