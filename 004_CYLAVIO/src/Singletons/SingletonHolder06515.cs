using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder06515
    {
        internal static int Count<T>(List<T> list) => list.Count;
    }
}
