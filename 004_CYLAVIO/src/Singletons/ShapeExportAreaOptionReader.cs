namespace Singletons
{
    internal static class ShapeExportAreaOptionReader
    {
        internal static bool IsChecked(ShapeExportModel model) => model.IsAreaChecked;
    }
}
