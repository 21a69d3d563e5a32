/*
 * Flushes pending WPF work: synchronously invoking an empty action at Background priority returns
 * only after higher-priority queued items, such as rendering, have run.
 */
using System;
using System.Windows;
using System.Windows.Threading;

namespace CYLAVIO.Helpers
{
    public static class UIHelper
    {
        public static void DoWpfEvents()
        {
            Application app = Application.Current;
            if (app == null) return;

            Dispatcher dispatcher = app.Dispatcher;
            if (dispatcher == null) return;

            dispatcher.Invoke(DispatcherPriority.Background, new Action(() => { }));
        }
    }
}
