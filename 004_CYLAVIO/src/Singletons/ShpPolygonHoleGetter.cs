using System.Collections.Generic;
using CYLAVIO.Models.SHP;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ShpPolygonHoleGetter
    {
        internal static List<Point3dCollection> Get(shpPolygon polygon) => polygon.holes;
    }
}
