namespace Singletons
{
    internal static class StringFormatter
    {
        internal static string Concat(string a, string b, string c) => string.Concat(a, b, c);
        internal static string Format(string a, string b, string c) => string.Concat(a, b, c);
        internal static string Invoke(string a, string b, string c) => string.Concat(a, b, c);
    }
}
