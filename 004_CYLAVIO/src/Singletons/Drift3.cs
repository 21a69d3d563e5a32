using System.Collections.Generic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Drift3
    {
        internal static Polyline GetItem(List<Polyline> list, int index) => list[index];
        internal static Polyline SelectPolyline(List<Polyline> list, int index) => list[index];
    }
}
