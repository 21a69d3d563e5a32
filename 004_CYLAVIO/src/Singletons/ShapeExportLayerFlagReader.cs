using CYLAVIO.Models;

namespace Singletons
{
    internal static class ShapeExportLayerFlagReader
    {
        internal static bool IsChecked(ShapeExportModel model) => model.ExportLayer;
    }
}
