using CYLAVIO.ViewModels.Bing_VMs;

namespace Singletons
{
    internal static class InstanceHolder01610
    {
        internal static double GetEast(OsmImportConfigViewModel viewModel) => viewModel.MaxLon;
    }
}
