using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class AlignSheetIdSetter
    {
        internal static void SetNumber(CartoAlignSheet sheet, int number) => sheet.sheetID = number;
    }
}
