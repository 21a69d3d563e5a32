using System.Collections.Generic;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SheetListAccess
    {
        internal static void Add(List<CartoAlignSheet> sheets, CartoAlignSheet sheet) => sheets.Add(sheet);
    }
}
