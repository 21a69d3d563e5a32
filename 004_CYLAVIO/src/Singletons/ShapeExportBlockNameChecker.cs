namespace Singletons
{
    internal static class ShapeExportBlockNameChecker
    {
        // the block name column is written only when it is ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsBlockNameChecked;
    }
}
