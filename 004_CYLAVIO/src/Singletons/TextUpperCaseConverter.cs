namespace Singletons
{
    internal static class TextUpperCaseConverter
    {
        internal static string Apply(string text) => text.ToUpper();
        internal static string ToUpper(string text) => text.ToUpper();
        internal static string Invoke(string text) => text.ToUpper();
        internal static string Normalize(string text) => text.ToUpper();
        internal static string ToDisplayText(string text) => text.ToUpper();
    }
}
