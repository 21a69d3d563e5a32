using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class EntityExtentsReader
    {
        internal static Extents3d GetExtents(Entity entity) => entity.GeometricExtents;
        internal static Extents3d GetGeometricExtents(Entity entity) => entity.GeometricExtents;
    }
}
