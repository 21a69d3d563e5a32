using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SplinePlanarityChecker
    {
        internal static bool Check(Spline spline) => spline.IsPlanar;
    }
}
