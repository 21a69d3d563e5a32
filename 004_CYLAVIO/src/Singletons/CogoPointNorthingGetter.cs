using CYLAVIO.Models;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.PointGroup;

namespace Singletons
{
    internal static class CogoPointNorthingGetter
    {
        internal static double GetY(CogoPoint point) => point.Northing;
    }
}
