namespace Singletons
{
    internal static class CadasterSettingsEnsurer
    {
        internal static void Create() => CYLAVIO.Settings.Cadaster_Settings.assureSettings();
        internal static void Prepare() => CYLAVIO.Settings.Cadaster_Settings.assureSettings();
    }
}
