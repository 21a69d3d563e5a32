using CYLAVIO;
namespace Singletons
{
    internal static class ProgressWindowUpdater
    {
        internal static void Invoke(ProgressWindowService service, int percent) => service.SetProgress(percent);
        internal static void SetProgress(ProgressWindowService service, int percent) => service.SetProgress(percent);
    }
}
