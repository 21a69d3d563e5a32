using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapeFieldTypeGetter
    {
        internal static CYLAVIO.Models.ArcShapeFile.eFieldType GetFieldType(shpField field) => field.fldType;
    }
}
