using System.Collections.Generic;

namespace Singletons
{
    internal static class GenericListCounter
    {
        internal static int Count<T>(List<T> list) => list.Count;
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
