namespace Singletons
{
    internal static class ShapeExportTextRotationOptionReader
    {
        internal static bool IsChecked(ShapeExportModel model) => model.IsTextRotationChecked;
    }
}
