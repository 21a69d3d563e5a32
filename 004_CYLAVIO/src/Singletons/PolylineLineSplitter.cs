using System.Collections.Generic;
using CYLAVIO;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineLineSplitter
    {
        internal static List<Polyline> SplitByLine(Polyline polyline, Line line) => GEOM.divideIntoPolygons(polyline, line);
    }
}
