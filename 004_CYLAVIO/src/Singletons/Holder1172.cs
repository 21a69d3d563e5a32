namespace Singletons
{
    internal static class Holder1172
    {
        internal static string Slice(string text, int start, int length) => text.Substring(start, length);
    }
}
