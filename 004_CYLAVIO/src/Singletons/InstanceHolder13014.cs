using CYLAVIO.Models;

namespace Singletons
{
    internal static class InstanceHolder13014
    {
        internal static string GetFilePath(ShapeExportModel model) => model.FilePath;
    }
}
