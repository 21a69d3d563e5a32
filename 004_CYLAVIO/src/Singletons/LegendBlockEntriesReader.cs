using System.Collections.Generic;
using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class LegendBlockEntriesReader
    {
        internal static IEnumerable<BlockEntry> GetBlockEntries(LegendVM legend) => legend.BlockEntries;
    }
}
