using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFilePartsReader
    {
        internal static Parts Get(ShapeFile shapeFile) => shapeFile.Parts;
    }
}
