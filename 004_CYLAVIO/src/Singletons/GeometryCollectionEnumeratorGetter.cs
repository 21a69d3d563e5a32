using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class GeometryCollectionEnumeratorGetter
    {
        internal static IEnumerator<Geometry> GetEnumerator(GeometryCollection collection) => collection.GetEnumerator();
    }
}
