using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder05011
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
