using System.Collections.Generic;
using System.Linq;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Union;

namespace Singletons
{
    internal static class TouchingPolygonMerger
    {
        // The polygons that touch no other, as they are, and the union of those that do.
        internal static (List<Geometry>, List<Geometry>) Merge(List<Polygon> polygons)
        {
            var alone = polygons.Where(p => !polygons.Any(q => !ReferenceEquals(p, q) && p.Intersects(q))).Cast<Geometry>().ToList();
            var joined = polygons.Where(p => !alone.Contains(p)).Cast<Geometry>().ToList();
            var merged = new List<Geometry>();
            if (joined.Count > 0) merged.Add(CascadedPolygonUnion.Union(joined));
            return (alone, merged);
        }
    }
}
