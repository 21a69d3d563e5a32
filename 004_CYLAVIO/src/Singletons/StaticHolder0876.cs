using Teigha.Geometry;

namespace Singletons
{
    internal static class StaticHolder0876
    {
        internal static double GetScaleX(ref Scale3d scale) => scale.X;
    }
}
