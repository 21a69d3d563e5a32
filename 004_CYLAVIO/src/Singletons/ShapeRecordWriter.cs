using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeRecordWriter
    {
        // the current shape and its attribute row go to the file
        internal static void WriteRecord(ShapeFile shapeFile) => shapeFile.WriteRecord();
    }
}
