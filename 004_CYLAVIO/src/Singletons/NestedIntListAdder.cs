using System.Collections.Generic;

namespace Singletons
{
    internal static class NestedIntListAdder
    {
        internal static void AddList(List<List<int>> lists, List<int> list) => lists.Add(list);
    }
}
