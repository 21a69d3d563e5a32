using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PointFactory
    {
        internal static Point3d GetPosition(ObjectId id) => ((BlockReference)id.GetObject(OpenMode.ForRead)).Position;
    }
}
