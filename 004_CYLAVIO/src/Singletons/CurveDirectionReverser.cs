using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CurveDirectionReverser
    {
        internal static void Apply(Curve curve) => curve.ReverseCurve();
        internal static void ReverseCurve(Curve curve) => curve.ReverseCurve();
    }
}
