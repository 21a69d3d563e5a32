using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class Sentinel0992
    {
        internal static void SetRecordMode(ShapeFile shapeFile, bool value) => shapeFile.RecordMode = value;
    }
}
