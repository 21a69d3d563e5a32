using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeExportTypeReader
    {
        internal static eShapeType GetShapeType(ShapeExportModel model) => model.ShapeType;
    }
}
