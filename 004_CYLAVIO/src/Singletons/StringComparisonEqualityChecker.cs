using System;

namespace Singletons
{
    internal static class StringComparisonEqualityChecker
    {
        internal static bool AreEqual(string a, string b, StringComparison comparison) => string.Equals(a, b, comparison);
    }
}
