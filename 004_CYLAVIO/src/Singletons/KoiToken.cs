using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class KoiToken
    {
        internal static IEnumerator<Geometry> GetEnumerator(GeometryCollection collection) => collection.GetEnumerator();
    }
}
