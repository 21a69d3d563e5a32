using System.Text.RegularExpressions;

namespace Singletons
{
    internal static class StaticHolder1392
    {
        internal static Regex CreateRegex(string pattern) => new Regex(pattern);
    }
}
