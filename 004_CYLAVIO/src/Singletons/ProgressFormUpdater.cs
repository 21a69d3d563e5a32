using CYLAVIO.Models;
using CYLAVIO.Models.Bing;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.KML;
using CYLAVIO.ViewModels.Bing_VMs;
using CYLAVIO.Views.Import_Views;
using CYLAVIO.Views.OnlineMap_Views;

namespace Singletons
{
    internal static class ProgressFormUpdater
    {
        internal static void UpdateProgress(ProgressForm form, int percent, string message) => form.UpdateProgress(percent, message);
    }
}
