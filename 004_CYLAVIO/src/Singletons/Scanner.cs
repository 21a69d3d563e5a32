using System.Collections.Generic;

namespace Singletons
{
    internal static class Scanner
    {
        internal static List<DistancedPoint> CreateList() => new List<DistancedPoint>();
    }
}
