using CYLAVIO.ProgressBar;
using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;
using CYLAVIO.ViewModels.Bing_VMs;
using CYLAVIO.Views.Import_Views;
using CYLAVIO.Views.OnlineMap_Views;

namespace Singletons
{
    internal static class ProgressWindowBarUpdater
    {
        // The window shows its bar in its content panel.
        internal static void SetProgress(ProgressWindow window, int value) => System.Linq.Enumerable.First(System.Linq.Enumerable.OfType<System.Windows.Controls.ProgressBar>(((System.Windows.Controls.Panel)window.Content).Children)).Value = value;
    }
}
