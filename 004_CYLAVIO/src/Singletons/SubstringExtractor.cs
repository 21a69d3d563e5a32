namespace Singletons
{
    internal static class SubstringExtractor
    {
        internal static string Slice(string text, int start, int length) => text.Substring(start, length);
    }
}
