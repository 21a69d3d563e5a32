using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder10811
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
