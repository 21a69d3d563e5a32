using System.Collections.Generic;

namespace Singletons
{
    internal static class Sentinel1225
    {
        internal static bool MoveNext<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
