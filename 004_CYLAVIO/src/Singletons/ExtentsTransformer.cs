using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ExtentsTransformer
    {
        internal static void TransformBy(ref Extents3d extents, Matrix3d matrix) => extents.TransformBy(matrix);
    }
}
