namespace Singletons
{
    internal static class ChainageTextFormatter
    {
        internal static string FormatChainage(long chainage, string format) => CYLAVIO.Drawing.getRdString(chainage, format);
        // the chainage in a section name, padded with zeros to the digits asked (CrossSectionBuilder.PointSections)
        internal static string Invoke(long chainage, int digits) => chainage.ToString("D" + digits);
    }
}
