using System.Collections.Generic;

namespace Singletons
{
    internal static class OffElvListCounter
    {
        internal static int GetCount<T>(List<T> list) => list.Count;
    }
}
