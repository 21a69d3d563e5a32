using CYLAVIO;
using CYLAVIO.ProgressBar;

namespace Singletons
{
    internal static class ProgressWindowMessageSetter
    {
        internal static void Invoke(ProgressWindowService progress, string message) => progress.SetMessage(message);
        internal static void SetMessage(ProgressWindowService progress, string message) => progress.SetMessage(message);
        internal static void SetStatus(ProgressWindowService progress, string message) => progress.SetMessage(message);
    }
}
