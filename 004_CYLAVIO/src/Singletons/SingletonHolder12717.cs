using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder12717
    {
        internal static T GetItem<T>(List<T> list, int index) => list[index];
    }
}
