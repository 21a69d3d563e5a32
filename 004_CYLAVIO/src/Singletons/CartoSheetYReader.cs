using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class CartoSheetYReader
    {
        internal static double GetValue(CartoSheet sheet) => sheet.Y;
    }
}
