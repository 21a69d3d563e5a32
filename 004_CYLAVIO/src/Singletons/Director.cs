using System.Collections.Generic;

namespace Singletons
{
    internal static class Director
    {
        internal static string GetItem(List<string> values, int index) => values[index];
        internal static string Invoke(List<string> values, int index) => values[index];
    }
}
