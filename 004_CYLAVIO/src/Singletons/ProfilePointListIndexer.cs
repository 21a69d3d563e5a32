using System.Collections.Generic;

namespace Singletons
{
    internal static class ProfilePointListIndexer
    {
        internal static T ItemAt<T>(List<T> list, int index) => list[index];
    }
}
