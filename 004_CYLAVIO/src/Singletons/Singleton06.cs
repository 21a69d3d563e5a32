using CYLAVIO.Models.Carto;
namespace Singletons
{
    internal static class Singleton06
    {
        internal static void SetSheetId(CartoSheet sheet, string sheetId) => sheet.sheetID = sheetId;
    }
}
