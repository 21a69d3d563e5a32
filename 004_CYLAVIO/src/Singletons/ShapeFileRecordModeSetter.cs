using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFileRecordModeSetter
    {
        internal static void SetRecordMode(ShapeFile shapeFile, bool value) => shapeFile.RecordMode = value;
    }
}
