using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class AlignSheetHeightReader
    {
        internal static double GetSize(CartoAlignSheet sheet) => sheet.height;
    }
}
