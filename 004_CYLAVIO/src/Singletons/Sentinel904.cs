using CYLAVIO;
namespace Singletons
{
    internal static class Sentinel904
    {
        internal static void Invoke(ProgressWindowService service, int percent) => service.SetProgress(percent);
        internal static void SetProgress(ProgressWindowService service, int percent) => service.SetProgress(percent);
    }
}
