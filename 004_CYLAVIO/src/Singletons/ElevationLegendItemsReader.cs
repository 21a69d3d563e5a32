using System.Collections.Generic;
using CYLAVIO.Models.Raster;

namespace Singletons
{
    internal static class ElevationLegendItemsReader
    {
        internal static List<ElevationLegendItem> GetItems(ElevationLegend legend) => legend.legendItems;
    }
}
