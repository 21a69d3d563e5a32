using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder434
    {
        internal static bool IsChecked(ShapeExportModel model) => model.ExportColor;
    }
}
