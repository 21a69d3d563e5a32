namespace Singletons
{
    internal static class TwoArgumentFormatter
    {
        internal static string Format(string format, object first, object second) => string.Format(format, first, second);
        internal static string FormatPair(string format, object first, object second) => string.Format(format, first, second);
        internal static string FormatString(string format, object first, object second) => string.Format(format, first, second);
        internal static string Invoke(string format, object first, object second) => string.Format(format, first, second);
    }
}
