using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Polygonize;

namespace Singletons
{
    internal static class LineStringPolygonizer
    {
        internal static List<Polygon> Polygonize(List<LineString> lines)
        {
            var polygonizer = new Polygonizer();
            polygonizer.Add(lines.Cast<Geometry>().ToList());
            return polygonizer.GetPolygons().Cast<Polygon>().ToList();
        }
    }
}
