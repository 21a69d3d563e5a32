using System.Collections.Generic;

namespace Singletons
{
    internal static class CornerCoordinateMapAdder
    {
        internal static void Invoke(Dictionary<string, (double, double)> map, string key, (double, double) value) => map.Add(key, value);
    }
}
