using System.Collections.Generic;

namespace Singletons
{
    internal static class PairEnumeratorCurrent
    {
        internal static T GetCurrent<T>(IEnumerator<T> enumerator) => enumerator.Current;
    }
}
