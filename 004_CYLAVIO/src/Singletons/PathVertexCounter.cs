using System.Collections.Generic;

namespace Singletons
{
    internal static class PathVertexCounter
    {
        internal static int GetCount<T>(List<T> items) => items.Count;
    }
}
