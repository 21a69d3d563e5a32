using System.Collections.Generic;

namespace Singletons
{
    internal static class StaticHolder0364
    {
        internal static int RemoveAll<T>(List<T> list, System.Predicate<T> match) => list.RemoveAll(match);
    }
}
