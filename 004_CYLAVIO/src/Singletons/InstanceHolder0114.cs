using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder0114
    {
        internal static bool IsChecked(ShapeExportModel model) => model.ExportX;
    }
}
