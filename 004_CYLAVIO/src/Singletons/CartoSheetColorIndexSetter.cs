using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class CartoSheetColorIndexSetter
    {
        internal static void SetColorIndex(CartoSheet sheet, int colorIndex) => sheet.colorIndex = colorIndex;
    }
}
