using CYLAVIO.ViewModels.Bing_VMs;

namespace Singletons
{
    internal static class InstanceHolder13314
    {
        internal static double GetNorth(OsmImportConfigViewModel viewModel) => viewModel.MaxLat;
    }
}
