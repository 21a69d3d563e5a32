namespace Singletons
{
    internal static class CadasterSettingsReader
    {
        // The saved cadaster settings, read before assureSettings uses them.
        internal static void ReadSettings() => CYLAVIO.Settings.Cadaster_Settings.readSettings();
    }
}
