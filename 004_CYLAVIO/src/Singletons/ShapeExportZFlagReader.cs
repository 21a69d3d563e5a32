using CYLAVIO.Models;

namespace Singletons
{
    internal static class ShapeExportZFlagReader
    {
        internal static bool IsChecked(ShapeExportModel model) => model.ExportZ;
    }
}
