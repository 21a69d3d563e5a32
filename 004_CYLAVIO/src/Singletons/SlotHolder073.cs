using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SlotHolder073
    {
        internal static List<CartoAlignSheet> CreateSheetList() => new List<CartoAlignSheet>();
    }
}
