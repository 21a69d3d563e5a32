using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder0582
    {
        internal static bool IsChecked(ShapeExportModel model) => model.ExportLayer;
    }
}
