using System.Collections.Generic;

namespace Singletons
{
    internal static class IntIndexListAdder
    {
        internal static void AddIndex(List<int> indices, int index) => indices.Add(index);
    }
}
