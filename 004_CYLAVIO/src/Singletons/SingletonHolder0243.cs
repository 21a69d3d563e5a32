using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder0243
    {
        internal static int GetCount(List<List<string>> list) => list.Count;
    }
}
