using System.Collections.Generic;

namespace Singletons
{
    internal static class ColorTallySetter
    {
        internal static void SetItem(Dictionary<System.Drawing.Color, int> counts, System.Drawing.Color color, int count) => counts[color] = count;
    }
}
