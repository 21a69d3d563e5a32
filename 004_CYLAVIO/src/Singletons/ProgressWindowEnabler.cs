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
    internal static class ProgressWindowEnabler
    {
        internal static void SetEnabled(ProgressWindow window, bool enabled) => window.IsEnabled = enabled;
    }
}
