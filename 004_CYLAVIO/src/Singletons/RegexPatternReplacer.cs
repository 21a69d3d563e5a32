using System.Text.RegularExpressions;

namespace Singletons
{
    internal static class RegexPatternReplacer
    {
        internal static string Replace(string input, string pattern, string replacement, RegexOptions options) => Regex.Replace(input, pattern, replacement, options);
    }
}
