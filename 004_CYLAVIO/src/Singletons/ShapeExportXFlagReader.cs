using CYLAVIO.Models;

namespace Singletons
{
    internal static class ShapeExportXFlagReader
    {
        internal static bool IsChecked(ShapeExportModel model) => model.ExportX;
    }
}
