using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SelfHolder075
    {
        internal static Curve ToPolyline(Spline spline) => spline.ToPolyline();
    }
}
