namespace Singletons
{
    internal static class Holder0714
    {
        internal static string GetBlockLayer(SymbolPlacementViewModel viewModel) => viewModel.BlockLayer;
    }
}
