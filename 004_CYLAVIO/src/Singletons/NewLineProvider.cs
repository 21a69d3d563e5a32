using System;

namespace Singletons
{
    internal static class NewLineProvider
    {
        internal static string GetErrorPrefix() => Environment.NewLine;
        internal static string GetMessagePrefix() => Environment.NewLine;
        internal static string GetNewLine() => Environment.NewLine;
    }
}
