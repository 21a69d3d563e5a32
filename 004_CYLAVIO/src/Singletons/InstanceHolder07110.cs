namespace Singletons
{
    internal static class InstanceHolder07110
    {
        internal static string FormatChainage(long chainage, string format) => CYLAVIO.Drawing.getRdString(chainage, format);
        internal static string Invoke(long chainage, string format) => CYLAVIO.Drawing.getRdString(chainage, format);
    }
}
