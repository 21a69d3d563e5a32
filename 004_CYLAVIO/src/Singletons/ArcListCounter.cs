using System.Collections.Generic;

namespace Singletons
{
    internal static class ArcListCounter
    {
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
