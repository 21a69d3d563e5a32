using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class StaticHolder1183
    {
        internal static string GetBlockName(PointSymbol symbol) => symbol.symbolName;
    }
}
