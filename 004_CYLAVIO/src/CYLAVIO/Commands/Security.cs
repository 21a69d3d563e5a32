namespace CYLAVIO.Commands
{
    /// <summary>The edition the licence grants: read-only without a licensed key.</summary>
    internal static class Security
    {
        internal const int ReadOnly = 159041;
        internal const int Lite = 155201;
        internal const int Full = 0;

        internal static int Gate => EntryPoint.LicenseKey ? Full : ReadOnly;
    }
}
