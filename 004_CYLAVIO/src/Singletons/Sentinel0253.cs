namespace Singletons
{
    internal static class Sentinel0253
    {
        internal static bool IsChecked(ShapeExportModel model) => model.IsAreaChecked;
    }
}
