using CYLAVIO.Models;

namespace Singletons
{
    internal static class CodePointEnabledChecker
    {
        internal static bool IsEnabled(uniqueCodePoint codePoint) => codePoint.IsEnabled;
    }
}
