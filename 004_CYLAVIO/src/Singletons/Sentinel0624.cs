using System.Collections.Generic;

namespace Singletons
{
    internal static class Sentinel0624
    {
        internal static T GetCurrent<T>(IEnumerator<T> enumerator) => enumerator.Current;
    }
}
