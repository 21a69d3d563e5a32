using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFileOpener
    {
        internal static void Open(ShapeFile shapeFile, string path, eShapeType shapeType) => shapeFile.Open(path, shapeType);
    }
}
