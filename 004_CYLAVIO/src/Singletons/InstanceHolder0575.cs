using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder0575
    {
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
