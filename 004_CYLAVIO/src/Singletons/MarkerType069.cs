namespace Singletons
{
    internal static class MarkerType069
    {
        internal static bool IsChecked(ShapeExportModel model) => model.ExportLength;
    }
}
