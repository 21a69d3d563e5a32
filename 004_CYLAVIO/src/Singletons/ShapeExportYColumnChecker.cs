namespace Singletons
{
    internal static class ShapeExportYColumnChecker
    {
        // the Y column is written only when it is ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsYChecked;
    }
}
