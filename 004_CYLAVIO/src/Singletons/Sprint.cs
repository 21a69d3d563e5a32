namespace Singletons
{
    internal static class Sprint
    {
        internal static bool IsChecked(ShapeExportModel model) => model.IsTextChecked;
    }
}
