using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class InstanceHolder842
    {
        internal static Parts Get(ShapeFile shapeFile) => shapeFile.Parts;
    }
}
