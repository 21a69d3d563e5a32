using Teigha.Geometry;

namespace Singletons
{
    internal static class CedarHolder2
    {
        internal static Matrix3d Inverse(ref Matrix3d matrix) => matrix.Inverse();
    }
}
