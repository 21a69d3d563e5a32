using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class Cinder4
    {
        internal static Geometry[] ToArray(List<LineString> lines) => lines.ToArray();
    }
}
