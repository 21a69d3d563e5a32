using System.Collections.Generic;

namespace Singletons
{
    internal static class ListMembershipChecker
    {
        internal static bool Contains<T>(List<T> list, T item) => list.Contains(item);
    }
}
