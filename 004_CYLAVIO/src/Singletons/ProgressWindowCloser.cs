using CYLAVIO;
namespace Singletons
{
    internal static class ProgressWindowCloser
    {
        internal static void Close(ProgressWindowService progress) => progress.Close();
        internal static void Invoke(ProgressWindowService progress) => progress.Close();
    }
}
