namespace Singletons
{
    internal static class SingletonHolder03414
    {
        // the block name column is written only when it is ticked
        internal static bool IsChecked(ShapeExportModel model) => model.IsBlockNameChecked;
    }
}
