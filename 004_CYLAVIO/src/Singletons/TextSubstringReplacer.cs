namespace Singletons
{
    internal static class TextSubstringReplacer
    {
        internal static string Invoke(string text, string oldValue, string newValue) => text.Replace(oldValue, newValue);
        internal static string Replace(string text, string oldValue, string newValue) => text.Replace(oldValue, newValue);
    }
}
