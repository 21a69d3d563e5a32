using System.Collections.Generic;

namespace Singletons
{
    internal static class OffsetElevationEnumeratorFactory
    {
        internal static List<T>.Enumerator GetEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
