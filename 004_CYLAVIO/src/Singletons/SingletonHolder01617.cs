using System.Collections.Generic;

namespace Singletons
{
    internal static class SingletonHolder01617
    {
        internal static int GetCount(List<DistancedPoint> list) => list.Count;
    }
}
