using System.Collections.Generic;
using CYLAVIO.Models.KML;

namespace Singletons
{
    internal static class Alcove
    {
        internal static void AddKmlPoint(List<kmlPoint> list, kmlPoint point) => list.Add(point);
    }
}
