using System.Collections.Generic;
using NetTopologySuite.Geometries;

namespace Singletons
{
    internal static class LineStringArrayConverter
    {
        internal static Geometry[] ToArray(List<LineString> lines) => lines.ToArray();
    }
}
