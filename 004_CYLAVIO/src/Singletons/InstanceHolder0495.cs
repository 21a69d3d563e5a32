using System.Collections.Generic;

namespace Singletons
{
    internal static class InstanceHolder0495
    {
        internal static void AddItem(List<string> list, string item) => list.Add(item);
    }
}
