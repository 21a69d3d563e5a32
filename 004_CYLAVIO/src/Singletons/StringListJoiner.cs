using System.Collections.Generic;

namespace Singletons
{
    internal static class StringListJoiner
    {
        internal static string Join(string separator, List<string> values) => string.Join(separator, values);
    }
}
