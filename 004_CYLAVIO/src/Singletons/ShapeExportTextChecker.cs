namespace Singletons
{
    internal static class ShapeExportTextChecker
    {
        // the text column is written only when it is ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsTextChecked;
    }
}
