namespace Singletons
{
    internal static class SharedHolder051
    {
        internal static string Format(double chainage, string format) => CYLAVIO.Drawing.getRdString(chainage, format);
        internal static string FormatOffset(double chainage, string format) => CYLAVIO.Drawing.getRdString(chainage, format);
    }
}
