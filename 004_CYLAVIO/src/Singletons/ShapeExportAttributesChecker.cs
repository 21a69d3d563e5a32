namespace Singletons
{
    internal static class ShapeExportAttributesChecker
    {
        // the block attributes are written only when they are ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsAttributesChecked;
    }
}
