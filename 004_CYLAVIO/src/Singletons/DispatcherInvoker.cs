using System.Windows.Threading;
using System;

namespace Singletons
{
    internal static class DispatcherInvoker
    {
        internal static void Invoke(Dispatcher dispatcher, Action action) => dispatcher.Invoke(action);
    }
}
