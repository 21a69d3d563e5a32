namespace Singletons
{
    internal static class SingletonHolder05914
    {
        // the colour column is written only when it is ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsColorChecked;
    }
}
