namespace Singletons
{
    internal static class Vault
    {
        internal static bool IsChecked(ShapeExportModel model) => model.IsTextRotationChecked;
    }
}
