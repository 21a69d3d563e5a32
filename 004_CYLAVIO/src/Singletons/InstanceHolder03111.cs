using System;

namespace Singletons
{
    internal static class InstanceHolder03111
    {
        internal static bool AreEqual(string a, string b, StringComparison comparison) => string.Equals(a, b, comparison);
    }
}
