using CYLAVIO.Models;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;

namespace Singletons
{
    internal static class CodePointSymbolGetter
    {
        internal static PointSymbol GetSymbol(uniqueCodePoint point) => point.ps;
    }
}
