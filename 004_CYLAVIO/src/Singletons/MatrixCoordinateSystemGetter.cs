using Teigha.Geometry;

namespace Singletons
{
    internal static class MatrixCoordinateSystemGetter
    {
        internal static CoordinateSystem3d GetCoordinateSystem(ref Matrix3d matrix) => matrix.CoordinateSystem3d;
        internal static CoordinateSystem3d GetCoordinateSystem3d(ref Matrix3d matrix) => matrix.CoordinateSystem3d;
    }
}
