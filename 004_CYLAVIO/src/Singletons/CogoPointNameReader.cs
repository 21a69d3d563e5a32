using CYLAVIO.Models.PointGroup;
using CYLAVIO.Models;

namespace Singletons
{
    internal static class CogoPointNameReader
    {
        internal static string GetPointName(CogoPoint point) => point.Name;
    }
}
