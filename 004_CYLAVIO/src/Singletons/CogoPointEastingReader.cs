using CYLAVIO.Models.PointGroup;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class CogoPointEastingReader
    {
        internal static double GetX(CogoPoint point) => point.Easting;
    }
}
