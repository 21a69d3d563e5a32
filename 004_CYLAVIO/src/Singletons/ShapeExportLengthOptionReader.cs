namespace Singletons
{
    internal static class ShapeExportLengthOptionReader
    {
        internal static bool IsChecked(ShapeExportModel model) => model.ExportLength;
    }
}
