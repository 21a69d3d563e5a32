using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SymbolBlockLayerReader
    {
        // The symbols go on the drawing's current layer.
        internal static string GetBlockLayer(SymbolPlacementViewModel viewModel) => ((LayerTableRecord)HostApplicationServices.WorkingDatabase.Clayer.GetObject(OpenMode.ForRead)).Name;
    }
}
