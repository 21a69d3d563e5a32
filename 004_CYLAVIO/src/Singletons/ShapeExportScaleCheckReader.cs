namespace Singletons
{
    internal static class ShapeExportScaleCheckReader
    {
        internal static bool IsChecked(ShapeExportModel model) => model.IsScaleChecked;
    }
}
