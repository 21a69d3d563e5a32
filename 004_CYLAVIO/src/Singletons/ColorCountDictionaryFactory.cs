using System.Collections.Generic;
using System.Drawing;

namespace Singletons
{
    internal static class ColorCountDictionaryFactory
    {
        internal static Dictionary<Color, int> CreateDictionary() => new Dictionary<Color, int>();
    }
}
