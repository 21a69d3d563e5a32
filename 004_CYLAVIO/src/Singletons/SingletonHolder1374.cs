using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder1374
    {
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
