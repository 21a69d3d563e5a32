using System.Collections.Generic;

namespace Singletons
{
    internal static class Holder0545
    {
        internal static void SetItem(Dictionary<System.Drawing.Color, int> counts, System.Drawing.Color color, int count) => counts[color] = count;
    }
}
