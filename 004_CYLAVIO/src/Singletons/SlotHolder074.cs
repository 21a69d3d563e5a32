using System.Collections.Generic;

namespace Singletons
{
    internal static class SlotHolder074
    {
        internal static List<string> CreateList() => new List<string>();
    }
}
