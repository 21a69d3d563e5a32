using Teigha.Geometry;

namespace Singletons
{
    internal static class Scale3dXGetter
    {
        internal static double GetScaleX(ref Scale3d scale) => scale.X;
    }
}
