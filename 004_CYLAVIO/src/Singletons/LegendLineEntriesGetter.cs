using System.Collections.Generic;
using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class LegendLineEntriesGetter
    {
        internal static IEnumerable<lineEntry> GetLineEntries(LegendVM legend) => legend.LineEntries;
    }
}
