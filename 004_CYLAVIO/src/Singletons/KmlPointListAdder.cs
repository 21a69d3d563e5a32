using System.Collections.Generic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class KmlPointListAdder
    {
        internal static void AddKmlPoint(List<kmlPoint> list, kmlPoint point) => list.Add(point);
    }
}
