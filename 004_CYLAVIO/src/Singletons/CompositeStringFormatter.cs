namespace Singletons
{
    internal static class CompositeStringFormatter
    {
        internal static string Format(string format, params object[] values) => string.Format(format, values);
    }
}
