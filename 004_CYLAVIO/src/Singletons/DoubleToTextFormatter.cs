namespace Singletons
{
    internal static class DoubleToTextFormatter
    {
        internal static string Format(ref double value, string format) => value.ToString(format);
        internal static string FormatDouble(ref double value, string format) => value.ToString(format);
        internal static string FormatNumber(ref double value, string format) => value.ToString(format);
        internal static string FormatValue(ref double value, string format) => value.ToString(format);
    }
}
