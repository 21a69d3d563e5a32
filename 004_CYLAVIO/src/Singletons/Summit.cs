using Teigha.Geometry;

namespace Singletons
{
    internal static class Summit
    {
        internal static Matrix3d GetMatrix() => Matrix3d.Identity;
    }
}
