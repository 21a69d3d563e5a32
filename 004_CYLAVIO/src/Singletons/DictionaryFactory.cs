using System.Collections.Generic;

namespace Singletons
{
    internal static class DictionaryFactory
    {
        internal static Dictionary<string, (double, double)> Invoke() => new Dictionary<string, (double, double)>();
    }
}
