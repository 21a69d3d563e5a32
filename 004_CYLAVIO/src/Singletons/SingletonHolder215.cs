using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder215
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
