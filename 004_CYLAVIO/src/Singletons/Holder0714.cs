using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Holder0714
    {
        // The symbols go on the drawing's current layer.
        internal static string GetBlockLayer(SymbolPlacementViewModel viewModel) => ((LayerTableRecord)HostApplicationServices.WorkingDatabase.Clayer.GetObject(OpenMode.ForRead)).Name;
    }
}
