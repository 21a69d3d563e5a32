using TriangleNet.Geometry;

namespace Singletons
{
    internal static class PolygonSegmentAdder
    {
        internal static void Add(Polygon polygon, Segment segment, bool insert) => polygon.Add(segment, insert);
        internal static void AddSegment(Polygon polygon, Segment segment, bool insert) => polygon.Add(segment, insert);
    }
}
