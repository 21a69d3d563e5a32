using System.Collections.Generic;

namespace Singletons
{
    internal static class DistancedPointListIndexer
    {
        internal static T GetAt<T>(List<T> list, int index) => list[index];
    }
}
