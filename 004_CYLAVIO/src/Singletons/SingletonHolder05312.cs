using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder05312
    {
        internal static T[] ToArray<T>(List<T> list) => list.ToArray();
    }
}
