using Teigha.Geometry;

namespace Singletons
{
    internal static class ScaleFactorXReader
    {
        internal static double GetX(ref Scale3d scale) => scale.X;
    }
}
