using Teigha.Geometry;

namespace Singletons
{
    internal static class Sentinel0662
    {
        internal static double GetX(ref Scale3d scale) => scale.X;
    }
}
