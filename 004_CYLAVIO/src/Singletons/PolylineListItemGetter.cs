using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineListItemGetter
    {
        internal static Polyline GetItem(List<Polyline> list, int index) => list[index];
        internal static Polyline SelectPolyline(List<Polyline> list, int index) => list[index];
    }
}
