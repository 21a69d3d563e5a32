using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFileRecordSeeker
    {
        internal static void Invoke(ShapeFile shapeFile, int record) => shapeFile.GoTo(record);
        internal static void Set(ShapeFile shapeFile, int record) => shapeFile.GoTo(record);
    }
}
