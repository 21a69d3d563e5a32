using System.Collections.Generic;

namespace Singletons
{
    internal static class OffsetElevationEnumeratorAdvancer
    {
        internal static bool MoveNext<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
        internal static bool cb2603c5fecef6b8f9effeb25ba4bab3c<T>(ref List<T>.Enumerator enumerator) => enumerator.MoveNext();
    }
}
