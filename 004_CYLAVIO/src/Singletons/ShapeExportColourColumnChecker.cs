namespace Singletons
{
    internal static class ShapeExportColourColumnChecker
    {
        // the colour column is written only when it is ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsColorChecked;
    }
}
