using System.Collections.Generic;

namespace Singletons
{
    internal static class SlotHolder028
    {
        internal static List<double> CreateList(int capacity) => new List<double>(capacity);
    }
}
