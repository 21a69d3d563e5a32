using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class NtsGeometryEnumeratorCurrentReader
    {
        internal static Geometry GetCurrent(ref List<Geometry>.Enumerator enumerator) => enumerator.Current;
    }
}
