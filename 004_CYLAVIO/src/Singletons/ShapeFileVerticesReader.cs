using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class ShapeFileVerticesReader
    {
        internal static Vertices Get(ShapeFile shapeFile) => shapeFile.Vertices;
        internal static Vertices GetVertices(ShapeFile shapeFile) => shapeFile.Vertices;
        internal static Vertices Invoke(ShapeFile shapeFile) => shapeFile.Vertices;
    }
}
