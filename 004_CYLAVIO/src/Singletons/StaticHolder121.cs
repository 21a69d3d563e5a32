namespace Singletons
{
    internal static class StaticHolder121
    {
        internal static string Format(string format, params object[] values) => string.Format(format, values);
    }
}
