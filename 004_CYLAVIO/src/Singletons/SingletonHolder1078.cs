using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder1078
    {
        internal static Matrix3d Displacement(Vector3d vector) => Matrix3d.Displacement(vector);
    }
}
