namespace Singletons
{
    internal static class TextTrimmer
    {
        internal static string Normalize(string text) => text.Trim();
        internal static string Sanitize(string text) => text.Trim();
    }
}
