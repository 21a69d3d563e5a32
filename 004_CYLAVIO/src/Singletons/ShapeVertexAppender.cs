using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeVertexAppender
    {
        internal static void AddVertex(Vertices vertices, double x, double y, double z) => vertices.AddVertex(x, y, z);
    }
}
