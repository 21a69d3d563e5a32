using System.Collections.Generic;
using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineNtsSegmentExtractor
    {
        internal static List<NetTopologySuite.Triangulate.Segment> GetSegments(Polyline polyline) => polyline.getNTSSegments();
    }
}
