using System.Text.RegularExpressions;

namespace Singletons
{
    internal static class StringDifferenceChecker
    {
        internal static bool AreNotEqual(string text, string other) => text != other;
        internal static bool Differs(string text, string other) => text != other;
        internal static bool IsMatch(string input, string pattern) => Regex.IsMatch(input, pattern);
        internal static bool NotEqual(string text, string other) => text != other;
        internal static bool NotEquals(string text, string other) => text != other;
        internal static bool Test(string text, string other) => text != other;
    }
}
