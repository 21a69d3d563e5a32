namespace Singletons
{
    internal static class StringConcatFormatter
    {
        internal static string Concat(string first, string second) => string.Concat(first, second);
        internal static string Format(string format, object value) => string.Format(format, value);
    }
}
