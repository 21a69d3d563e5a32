using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class SingletonHolder0189
    {
        internal static void WriteFieldDefinitions(ShapeFile shapeFile) => shapeFile.WriteFieldDefinitions();
    }
}
