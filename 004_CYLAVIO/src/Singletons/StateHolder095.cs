using System.Collections.Generic;

namespace Singletons
{
    internal static class StateHolder095
    {
        internal static string Join(string separator, List<string> values) => string.Join(separator, values);
    }
}
