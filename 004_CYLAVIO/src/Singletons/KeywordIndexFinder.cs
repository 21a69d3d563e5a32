using System.Collections.Generic;

namespace Singletons
{
    internal static class KeywordIndexFinder
    {
        internal static int IndexOf(List<string> list, string item) => list.IndexOf(item);
    }
}
