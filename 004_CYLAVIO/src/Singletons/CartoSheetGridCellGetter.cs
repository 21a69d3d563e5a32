using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class CartoSheetGridCellGetter
    {
        internal static CartoSheet GetSheet(CartoSheet[,] sheets, int x, int y) => sheets[x, y];
    }
}
