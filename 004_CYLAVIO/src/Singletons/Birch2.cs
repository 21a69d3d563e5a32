using CYLAVIO.ViewModels.Bing_VMs;
namespace Singletons
{
    internal static class Birch2
    {
        internal static double GetWest(OsmImportConfigViewModel viewModel) => viewModel.MinLon;
    }
}
