using System.Collections.Generic;
using NetTopologySuite.Triangulate;

namespace Singletons
{
    internal static class SegmentListFactory
    {
        internal static List<Segment> CreateList() => new List<Segment>();
    }
}
