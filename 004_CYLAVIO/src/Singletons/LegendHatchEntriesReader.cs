using System.Collections.Generic;
using CYLAVIO.Models.Carto;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class LegendHatchEntriesReader
    {
        internal static IEnumerable<HatchEntry> GetHatchEntries(LegendVM legend) => legend.HatchEntries;
    }
}
