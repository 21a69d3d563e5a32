namespace Singletons
{
    internal static class TextContainmentChecker
    {
        internal static bool AreEqual(string text, string other) => text == other;
        internal static bool Check(string text, string value) => text.Contains(value);
        internal static bool Contains(string text, string value) => text.Contains(value);
        internal static bool Invoke(string text, string value) => text.Contains(value);
    }
}
