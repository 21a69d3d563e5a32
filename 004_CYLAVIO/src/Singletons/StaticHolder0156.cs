using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class StaticHolder0156
    {
        internal static void Open(ShapeFile shapeFile, string path, eShapeType shapeType) => shapeFile.Open(path, shapeType);
    }
}
