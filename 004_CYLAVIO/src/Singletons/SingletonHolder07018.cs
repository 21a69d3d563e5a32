using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;

namespace Singletons
{
    internal static class SingletonHolder07018
    {
        internal static PointSymbol GetSymbol(uniqueCodePoint point) => point.ps;
    }
}
