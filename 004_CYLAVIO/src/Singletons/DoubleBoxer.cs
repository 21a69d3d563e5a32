namespace Singletons
{
    internal static class DoubleBoxer
    {
        internal static string Box(ref double value) => value.ToString();
        internal static string Format(ref double value) => value.ToString();
        internal static string Invoke(ref double value) => value.ToString();
        internal static string ToText(ref double value) => value.ToString();
        internal static string ToValue(ref double value) => value.ToString();
    }
}
