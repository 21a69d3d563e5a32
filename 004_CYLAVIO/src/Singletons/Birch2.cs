namespace Singletons
{
    internal static class Birch2
    {
        internal static double GetWest(OsmImportConfigViewModel viewModel) => viewModel.MinLon;
    }
}
