using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class AlignSheetListFactory
    {
        internal static List<CartoAlignSheet> CreateSheetList() => new List<CartoAlignSheet>();
    }
}
