using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class CartoAlignSheetHeightGetter
    {
        internal static double GetSize(CartoAlignSheet sheet) => sheet.height;
    }
}
