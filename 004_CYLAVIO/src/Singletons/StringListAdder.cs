using System.Collections.Generic;

namespace Singletons
{
    internal static class StringListAdder
    {
        internal static void AddItem(List<string> list, string item) => list.Add(item);
    }
}
