namespace Singletons
{
    internal static class IntegerToStringConverter
    {
        internal static string Convert(ref int value) => value.ToString();
        internal static string Format(ref int value) => value.ToString();
        internal static string IndexToString(ref int value) => value.ToString();
        internal static string Invoke(ref int value) => value.ToString();
        internal static string ToText(ref int value) => value.ToString();
    }
}
