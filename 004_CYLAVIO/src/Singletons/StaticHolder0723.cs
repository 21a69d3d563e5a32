using TriangleNet.Geometry;

namespace Singletons
{
    internal static class StaticHolder0723
    {
        internal static Vertex Invoke(ISegment segment, int index) => segment.GetVertex(index);
    }
}
