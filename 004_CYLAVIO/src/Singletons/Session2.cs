using CYLAVIO.Settings;

namespace Singletons
{
    internal static class Session2
    {
        internal static void Run() => CartoGraphySettings.assureScaleBarSettings();
    }
}
