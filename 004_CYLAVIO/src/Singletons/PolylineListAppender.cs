using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineListAppender
    {
        internal static void Add(List<Polyline> list, Polyline polyline) => list.Add(polyline);
        internal static void AddItem(List<Polyline> list, Polyline polyline) => list.Add(polyline);
    }
}
