using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class CurveRegionBuilder
    {
        internal static DBObjectCollection CreateRegions(DBObjectCollection curves) => Region.CreateFromCurves(curves);
    }
}
