using CYLAVIO;
namespace Singletons
{
    internal static class ProgressWindowServiceFactory
    {
        internal static ProgressWindowService Create() => new ProgressWindowService();
        internal static ProgressWindowService CreateProgressWindow() => new ProgressWindowService();
        internal static ProgressWindowService Invoke() => new ProgressWindowService();
    }
}
