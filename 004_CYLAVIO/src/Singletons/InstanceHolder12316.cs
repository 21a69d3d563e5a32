namespace Singletons
{
    internal static class InstanceHolder12316
    {
        // The saved cadaster settings, read before assureSettings uses them.
        internal static void Create() => CYLAVIO.Settings.Cadaster_Settings.readSettings();
    }
}
