using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel0533
    {
        internal static void Apply(Curve curve) => curve.ReverseCurve();
        internal static void ReverseCurve(Curve curve) => curve.ReverseCurve();
    }
}
