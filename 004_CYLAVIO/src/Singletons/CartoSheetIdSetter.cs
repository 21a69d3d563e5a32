using CYLAVIO.Models.Carto;
namespace Singletons
{
    internal static class CartoSheetIdSetter
    {
        internal static void SetSheetId(CartoSheet sheet, string sheetId) => sheet.sheetID = sheetId;
    }
}
