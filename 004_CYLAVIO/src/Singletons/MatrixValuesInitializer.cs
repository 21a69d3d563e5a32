using Teigha.Geometry;

namespace Singletons
{
    internal static class MatrixValuesInitializer
    {
        internal static void Initialize(ref Matrix3d matrix, double[] values) => matrix = new Matrix3d(values);
    }
}
