using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Polygonize;

namespace Singletons
{
    /// <summary>Splits polygons with lines (the cadaster split commands).</summary>
    internal static class NTS_Helper
    {
        /// <summary>
        /// The pieces of the polygon cut by the line: its boundary and the line are noded
        /// together and polygonized, and the faces lying inside the polygon are kept.
        /// </summary>
        internal static Geometry SplitPolygon(Geometry polygon, LineString line)
        {
            Geometry noded = polygon.Boundary.Union(line);
            Polygonizer polygonizer = new Polygonizer();
            polygonizer.Add(noded);
            var pieces = polygonizer.GetPolygons().Where(p => polygon.Contains(p.InteriorPoint)).ToArray();
            return polygon.Factory.BuildGeometry(pieces);
        }
    }
}
