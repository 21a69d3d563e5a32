using CYLAVIO.Models.Carto;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class LineEntryWeightGetter
    {
        internal static LineWeight GetLineWeight(lineEntry entry) => entry.LineWeight;
    }
}
