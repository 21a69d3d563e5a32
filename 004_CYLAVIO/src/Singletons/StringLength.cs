namespace Singletons
{
    internal static class StringLength
    {
        internal static int Get(string text) => text.Length;
        internal static int GetLength(string text) => text.Length;
    }
}
