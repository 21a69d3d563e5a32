using System.Collections.Generic;

namespace Singletons
{
    internal static class ColourRampListSelector
    {
        internal static T Get<T>(List<T> list, int index) => list[index];
    }
}
