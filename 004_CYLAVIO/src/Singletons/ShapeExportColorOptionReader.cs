using CYLAVIO.Models;

namespace Singletons
{
    internal static class ShapeExportColorOptionReader
    {
        internal static bool IsChecked(ShapeExportModel model) => model.ExportColor;
    }
}
