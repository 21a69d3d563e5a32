namespace Singletons
{
    internal static class Easel
    {
        internal static bool IsChecked(ShapeExportModel model) => model.IsScaleChecked;
    }
}
