using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder0645
    {
        internal static T GetItem<T>(List<T> list, int index) => list[index];
    }
}
