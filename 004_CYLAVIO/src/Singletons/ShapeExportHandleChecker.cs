namespace Singletons
{
    internal static class ShapeExportHandleChecker
    {
        // the handle column is written only when it is ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsHandleChecked;
    }
}
