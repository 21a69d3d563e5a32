using System.Collections.Generic;

namespace Singletons
{
    internal static class Sentinel1262
    {
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
