using System.Collections.Generic;

namespace Singletons
{
    internal static class Sentinel1202
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
