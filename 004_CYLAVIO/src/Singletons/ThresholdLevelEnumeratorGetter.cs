using System.Collections.Generic;

namespace Singletons
{
    internal static class ThresholdLevelEnumeratorGetter
    {
        internal static List<T>.Enumerator GetLevelEnumerator<T>(List<T> list) => list.GetEnumerator();
    }
}
