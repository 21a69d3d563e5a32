using System;

namespace Singletons
{
    internal static class SingletonHolder642
    {
        internal static string EscapeDataString(string text) => Uri.EscapeDataString(text);
    }
}
