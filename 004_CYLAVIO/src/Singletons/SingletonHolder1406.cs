namespace Singletons
{
    internal static class SingletonHolder1406
    {
        // the text column is written only when it is ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsTextChecked;
    }
}
