namespace Singletons
{
    internal static class RotationFieldOption
    {
        internal static bool IsChecked(ShapeExportModel model) => model.IsRotationChecked;
    }
}
