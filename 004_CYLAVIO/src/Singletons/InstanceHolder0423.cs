using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder0423
    {
        internal static bool MoveNext<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
