namespace Singletons
{
    internal static class ShapeExportTextOptionReader
    {
        internal static bool IsChecked(ShapeExportModel model) => model.IsTextChecked;
    }
}
