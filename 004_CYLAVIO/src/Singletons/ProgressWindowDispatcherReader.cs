using CYLAVIO.ProgressBar;
namespace Singletons
{
    internal static class ProgressWindowDispatcherReader
    {
        internal static System.Windows.Threading.Dispatcher GetDispatcher(ProgressWindow window) => window.Dispatcher;
    }
}
