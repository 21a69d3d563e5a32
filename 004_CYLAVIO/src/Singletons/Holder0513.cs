using System.Collections.Generic;

namespace Singletons
{
    internal static class Holder0513
    {
        internal static int GetCount<T>(ICollection<T> items) => items.Count;
    }
}
