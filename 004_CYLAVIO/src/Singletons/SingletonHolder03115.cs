using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder03115
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
