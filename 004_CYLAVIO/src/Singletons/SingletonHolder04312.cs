using LanlaZa.EditorInput;

namespace Singletons
{
    internal static class SingletonHolder04312
    {
        // the objects picked for export
        internal static SelectionSet GetSelection(ShapeExportModel model) => model.SelectionSet;
    }
}
