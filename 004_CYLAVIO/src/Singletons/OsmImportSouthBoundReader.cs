using CYLAVIO.ViewModels.Bing_VMs;

namespace Singletons
{
    internal static class OsmImportSouthBoundReader
    {
        internal static double GetSouth(OsmImportConfigViewModel viewModel) => viewModel.MinLat;
    }
}
