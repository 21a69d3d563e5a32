using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class EntityMatrixTransformer
    {
        internal static void Transform(Entity entity, Matrix3d transform) => entity.TransformBy(transform);
        internal static void TransformBy(Entity entity, Matrix3d transform) => entity.TransformBy(transform);
    }
}
