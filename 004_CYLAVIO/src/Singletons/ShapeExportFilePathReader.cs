using CYLAVIO.Models;

namespace Singletons
{
    internal static class ShapeExportFilePathReader
    {
        internal static string GetFilePath(ShapeExportModel model) => model.FilePath;
    }
}
