using CYLAVIO.ViewModels.Bing_VMs;

namespace Singletons
{
    internal static class OsmImportNorthBoundReader
    {
        internal static double GetNorth(OsmImportConfigViewModel viewModel) => viewModel.MaxLat;
    }
}
