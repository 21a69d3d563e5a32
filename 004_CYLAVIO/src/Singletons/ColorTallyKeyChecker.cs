using System.Collections.Generic;

namespace Singletons
{
    internal static class ColorTallyKeyChecker
    {
        internal static bool ContainsKey(Dictionary<System.Drawing.Color, int> counts, System.Drawing.Color color) => counts.ContainsKey(color);
    }
}
