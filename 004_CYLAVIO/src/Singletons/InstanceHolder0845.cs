using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder0845
    {
        internal static void Add<T>(ICollection<T> collection, T item) => collection.Add(item);
    }
}
