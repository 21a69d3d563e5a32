using CYLAVIO.ViewModels.Bing_VMs;
namespace Singletons
{
    internal static class OsmWestBoundReader
    {
        internal static double GetWest(OsmImportConfigViewModel viewModel) => viewModel.MinLon;
    }
}
