using CYLAVIO.Models;

namespace Singletons
{
    internal partial class SymbolPlacer
    {
        /// <summary>The code point InsertTopoSymbols is placing, and which topo points carry its code.</summary>
        internal sealed class CodePointEntry
        {
            public uniqueCodePoint TargetPoint;

            public bool MatchesCode(topoPoint point) => point.code == TargetPoint.code;
        }
    }
}
