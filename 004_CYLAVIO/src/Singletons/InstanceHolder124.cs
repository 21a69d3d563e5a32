using CYLAVIO.ViewModels.Bing_VMs;

namespace Singletons
{
    internal static class InstanceHolder124
    {
        internal static double GetSouth(OsmImportConfigViewModel viewModel) => viewModel.MinLat;
    }
}
