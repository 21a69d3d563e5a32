using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class InstanceHolder482
    {
        internal static CartoSheet GetSheet(CartoSheet[,] sheets, int x, int y) => sheets[x, y];
    }
}
