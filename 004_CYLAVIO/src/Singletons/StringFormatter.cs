namespace Singletons
{
    internal static class StringFormatter
    {
        internal static string Concat(string first, string second, string third) => string.Concat(first, second, third);
        internal static string Format(string first, string second, string third) => string.Concat(first, second, third);
        internal static string Invoke(string first, string second, string third) => string.Concat(first, second, third);
    }
}
