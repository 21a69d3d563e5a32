using System.Collections.Generic;

namespace Singletons
{
    internal static class Holder1342
    {
        internal static int GetCount<T>(ICollection<T> items) => items.Count;
    }
}
