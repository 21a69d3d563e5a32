using CYLAVIO.Models.ArcShapeFile;

namespace Singletons
{
    internal static class InstanceHolder11414
    {
        internal static void WriteProjection(ShapeFile shapeFile, string projectionText) => shapeFile.WriteProjection(projectionText);
    }
}
