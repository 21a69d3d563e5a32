using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFileProjectionWriter
    {
        internal static void WriteProjection(ShapeFile shapeFile, string projectionText) => shapeFile.WriteProjection(projectionText);
    }
}
