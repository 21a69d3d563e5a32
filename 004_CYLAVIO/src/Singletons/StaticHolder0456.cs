using CYLAVIO.Models;

namespace Singletons
{
    internal static class StaticHolder0456
    {
        internal static bool IsEnabled(uniqueCodePoint codePoint) => codePoint.IsEnabled;
    }
}
