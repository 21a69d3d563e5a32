using TriangleNet.Geometry;

namespace Singletons
{
    internal static class MeshSegmentFactory
    {
        internal static Segment Call(Vertex start, Vertex end) => new Segment(start, end);
        internal static Segment CreateSegment(Vertex start, Vertex end) => new Segment(start, end);
    }
}
