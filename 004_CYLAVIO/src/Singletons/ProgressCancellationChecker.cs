using CYLAVIO;
namespace Singletons
{
    internal static class ProgressCancellationChecker
    {
        internal static bool Invoke(ProgressWindowService service) => service.IsCancelled;
        internal static bool IsCancelled(ProgressWindowService service) => service.IsCancelled;
    }
}
