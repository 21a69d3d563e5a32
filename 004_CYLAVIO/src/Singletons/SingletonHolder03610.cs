using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class SingletonHolder03610
    {
        internal static CYLAVIO.Models.ArcShapeFile.eFieldType GetFieldType(shpField field) => field.fldType;
    }
}
