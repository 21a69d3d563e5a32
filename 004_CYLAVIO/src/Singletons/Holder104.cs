using CYLAVIO.ProgressBar;
namespace Singletons
{
    internal static class Holder104
    {
        internal static System.Windows.Threading.Dispatcher GetDispatcher(ProgressWindow window) => window.Dispatcher;
    }
}
