namespace Singletons
{
    internal static class SingletonHolder12912
    {
        // the handle column is written only when it is ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsHandleChecked;
    }
}
