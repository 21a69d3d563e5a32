using System.Collections.Generic;

namespace Singletons
{
    internal static class SectionLineEnumeratorCurrentReader
    {
        internal static T GetCurrent<T>(ref List<T>.Enumerator enumerator) => enumerator.Current;
    }
}
