using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class PointSymbolBlockNameGetter
    {
        internal static string GetBlockName(PointSymbol symbol) => symbol.symbolName;
    }
}
