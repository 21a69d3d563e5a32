using Teigha.Geometry;

namespace Singletons
{
    internal static class ToleranceInitializer
    {
        internal static void Initialize(ref Tolerance tolerance, double equalPoint, double equalVector) => tolerance = new Tolerance(equalPoint, equalVector);
    }
}
