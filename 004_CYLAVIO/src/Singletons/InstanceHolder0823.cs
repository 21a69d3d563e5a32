using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder0823
    {
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
