using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CurveOffsetBuilder
    {
        internal static DBObjectCollection GetOffsetCurves(Curve curve, double offset) => curve.GetOffsetCurves(offset);
    }
}
