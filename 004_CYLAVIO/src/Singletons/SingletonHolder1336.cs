using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder1336
    {
        internal static int Count<T>(List<T> list) => list.Count;
    }
}
