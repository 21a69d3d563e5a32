using System.Text.RegularExpressions;

namespace Singletons
{
    internal static class RegexInstanceReplacer
    {
        internal static string Replace(Regex regex, string input, string replacement) => regex.Replace(input, replacement);
    }
}
