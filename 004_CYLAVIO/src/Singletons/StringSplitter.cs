namespace Singletons
{
    internal static class StringSplitter
    {
        internal static string[] Split(string text, char[] separators) => text.Split(separators);
    }
}
