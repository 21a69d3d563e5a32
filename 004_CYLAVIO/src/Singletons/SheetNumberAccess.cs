using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SheetNumberAccess
    {
        internal static int GetNumber(CartoAlignSheet sheet) => sheet.sheetID;
    }
}
