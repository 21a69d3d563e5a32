using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class Sentinel224
    {
        internal static double GetScaleFactor(Projection projection, projXY point) => projection.getGridScaleFactor(point);
    }
}
