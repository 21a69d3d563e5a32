using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Sentinel473
    {
        internal static double GetValue(CartoSheet sheet) => sheet.Y;
    }
}
