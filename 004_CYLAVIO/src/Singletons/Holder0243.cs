using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Holder0243
    {
        internal static void SetNumber(CartoAlignSheet sheet, int number) => sheet.sheetID = number;
    }
}
