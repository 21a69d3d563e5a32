namespace Singletons
{
    internal static class RdChainageStringFormatter
    {
        internal static string Format(double chainage, string format) => CYLAVIO.Drawing.getRdString(chainage, format);
        internal static string FormatOffset(double chainage, string format) => CYLAVIO.Drawing.getRdString(chainage, format);
    }
}
