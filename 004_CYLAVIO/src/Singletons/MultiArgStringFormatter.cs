namespace Singletons
{
    internal static class MultiArgStringFormatter
    {
        internal static string Format(string format, object[] args) => string.Format(format, args);
        internal static string FormatString(string format, object[] args) => string.Format(format, args);
        internal static string FormatValues(string format, object[] args) => string.Format(format, args);
        internal static string Invoke(string format, object[] args) => string.Format(format, args);
    }
}
