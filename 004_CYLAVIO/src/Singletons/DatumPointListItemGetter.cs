using CYLAVIO.Models.Geodetic;
using System.Collections.Generic;

namespace Singletons
{
    internal static class DatumPointListItemGetter
    {
        internal static DatumPoint GetItem(List<DatumPoint> points, int index) => points[index];
    }
}
