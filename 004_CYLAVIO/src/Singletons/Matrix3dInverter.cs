using Teigha.Geometry;

namespace Singletons
{
    internal static class Matrix3dInverter
    {
        internal static Matrix3d Inverse(ref Matrix3d matrix) => matrix.Inverse();
    }
}
