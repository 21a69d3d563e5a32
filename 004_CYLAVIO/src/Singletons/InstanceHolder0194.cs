using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder0194
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
