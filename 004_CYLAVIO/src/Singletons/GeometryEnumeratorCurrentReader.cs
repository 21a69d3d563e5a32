using System.Collections.Generic;

namespace Singletons
{
    internal static class GeometryEnumeratorCurrentReader
    {
        internal static T GetCurrent<T>(IEnumerator<T> enumerator) => enumerator.Current;
    }
}
