using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Sentinel892
    {
        internal static DBObjectCollection GetOffsetCurves(Curve curve, double offset) => curve.GetOffsetCurves(offset);
    }
}
