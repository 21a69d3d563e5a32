using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeRecordCounter
    {
        // the number of records in the file
        internal static int Get(ShapeFile shapeFile) => shapeFile.RecordCount;
        internal static int Invoke(ShapeFile shapeFile) => shapeFile.RecordCount;
    }
}
