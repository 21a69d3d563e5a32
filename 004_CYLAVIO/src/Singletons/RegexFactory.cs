using System.Text.RegularExpressions;

namespace Singletons
{
    internal static class RegexFactory
    {
        internal static Regex CreateRegex(string pattern) => new Regex(pattern);
    }
}
