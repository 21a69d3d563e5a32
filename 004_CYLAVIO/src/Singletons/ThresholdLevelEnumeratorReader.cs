using System.Collections.Generic;

namespace Singletons
{
    internal static class ThresholdLevelEnumeratorReader
    {
        internal static T GetCurrentLevel<T>(ref List<T>.Enumerator enumerator) => enumerator.Current;
    }
}
