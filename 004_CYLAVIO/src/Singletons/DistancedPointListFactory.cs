using System.Collections.Generic;

namespace Singletons
{
    internal static class DistancedPointListFactory
    {
        internal static List<DistancedPoint> CreateList() => new List<DistancedPoint>();
    }
}
