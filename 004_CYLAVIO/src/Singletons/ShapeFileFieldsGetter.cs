using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFileFieldsGetter
    {
        internal static Fields Get(ShapeFile shapeFile) => shapeFile.Fields;
        internal static Fields GetFields(ShapeFile shapeFile) => shapeFile.Fields;
        internal static Fields Invoke(ShapeFile shapeFile) => shapeFile.Fields;
    }
}
