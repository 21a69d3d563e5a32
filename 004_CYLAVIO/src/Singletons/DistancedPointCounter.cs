using System.Collections.Generic;

namespace Singletons
{
    internal static class DistancedPointCounter
    {
        internal static int GetCount(List<DistancedPoint> list) => list.Count;
    }
}
