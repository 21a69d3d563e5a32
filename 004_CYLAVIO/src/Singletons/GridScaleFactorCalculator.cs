using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class GridScaleFactorCalculator
    {
        internal static double GetScaleFactor(Projection projection, projXY point) => projection.getGridScaleFactor(point);
    }
}
