using CYLAVIO.ViewModels.Bing_VMs;

namespace Singletons
{
    internal static class OsmEastBoundReader
    {
        internal static double GetEast(OsmImportConfigViewModel viewModel) => viewModel.MaxLon;
    }
}
