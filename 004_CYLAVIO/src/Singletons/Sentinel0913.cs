using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class Sentinel0913
    {
        internal static eShapeType GetShapeType(ShapeExportModel model) => model.ShapeType;
    }
}
