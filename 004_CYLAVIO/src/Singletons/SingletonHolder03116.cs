using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder03116
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
