namespace Singletons
{
    internal static class ShapeExportLayerColumnChecker
    {
        // the layer column is written only when it is ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsLayerChecked;
    }
}
