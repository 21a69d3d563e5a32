using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class ShapeExportSelectionGetter
    {
        // the objects picked for export
        internal static SelectionSet GetSelection(ShapeExportModel model) => model.SelectionSet;
    }
}
