using CYLAVIO.Models.PointGroup;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class PointZReader
    {
        internal static double GetZ(CogoPoint point) => point.Elevation;
    }
}
