namespace Singletons
{
    internal static class Sentinel692
    {
        internal static void Create() => CYLAVIO.Settings.Cadaster_Settings.assureSettings();
        internal static void Prepare() => CYLAVIO.Settings.Cadaster_Settings.assureSettings();
    }
}
