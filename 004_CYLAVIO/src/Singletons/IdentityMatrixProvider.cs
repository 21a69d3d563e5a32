using Teigha.Geometry;

namespace Singletons
{
    internal static class IdentityMatrixProvider
    {
        internal static Matrix3d GetMatrix() => Matrix3d.Identity;
    }
}
