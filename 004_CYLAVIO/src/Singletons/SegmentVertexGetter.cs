using TriangleNet.Geometry;

namespace Singletons
{
    internal static class SegmentVertexGetter
    {
        internal static Vertex Invoke(ISegment segment, int index) => segment.GetVertex(index);
    }
}
