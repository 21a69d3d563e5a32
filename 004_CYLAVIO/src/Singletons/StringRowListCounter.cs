using System.Collections.Generic;

namespace Singletons
{
    internal static class StringRowListCounter
    {
        internal static int GetCount(List<List<string>> list) => list.Count;
    }
}
