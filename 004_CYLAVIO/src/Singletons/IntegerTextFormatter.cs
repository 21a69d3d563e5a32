namespace Singletons
{
    internal static class IntegerTextFormatter
    {
        internal static string Format(ref int value, string format) => value.ToString(format);
    }
}
