using System;

namespace Singletons
{
    internal static class UriDataEscaper
    {
        internal static string EscapeDataString(string text) => Uri.EscapeDataString(text);
    }
}
