using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder0083
    {
        internal static int IndexOf(List<string> list, string item) => list.IndexOf(item);
    }
}
