using System.Collections.Generic;
using CYLAVIO.Models.SHP;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder625
    {
        internal static List<Point3dCollection> Get(shpPolygon polygon) => polygon.holes;
    }
}
