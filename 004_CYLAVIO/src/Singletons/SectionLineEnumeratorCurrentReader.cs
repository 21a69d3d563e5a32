using System.Collections.Generic;

namespace Singletons
{
    internal static class SectionLineEnumeratorCurrentReader
    {
        internal static T GetCurrent<T>(ref List<T>.Enumerator enumerator) => enumerator.Current;
        internal static T cb2603c5fecef6b8f9effeb25ba4bab3c<T>(ref List<T>.Enumerator enumerator) => enumerator.Current;
    }
}
