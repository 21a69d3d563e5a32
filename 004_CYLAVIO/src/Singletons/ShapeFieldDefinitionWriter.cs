using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFieldDefinitionWriter
    {
        internal static void WriteFieldDefinitions(ShapeFile shapeFile) => shapeFile.WriteFieldDefinitions();
    }
}
