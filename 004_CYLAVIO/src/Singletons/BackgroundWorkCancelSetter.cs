using System.ComponentModel;

namespace Singletons
{
    internal static class BackgroundWorkCancelSetter
    {
        internal static void Call(DoWorkEventArgs args, bool cancel) => args.Cancel = cancel;
        internal static void SetCancel(DoWorkEventArgs args, bool cancel) => args.Cancel = cancel;
    }
}
