namespace Singletons
{
    internal static class DoubleBoxer
    {
        internal static object Box(ref double value) => value;
        internal static string Format(ref double value) => value.ToString();
        internal static string Invoke(ref double value) => value.ToString();
        internal static string ToText(ref double value) => value.ToString();
        internal static object ToValue(ref double value) => value;
    }
}
