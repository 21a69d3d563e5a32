using System.Collections.Generic;

namespace Singletons
{
    internal static class Sentinel1422
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
