using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder00313
    {
        internal static bool IsChecked(ShapeExportModel model) => model.ExportZ;
    }
}
