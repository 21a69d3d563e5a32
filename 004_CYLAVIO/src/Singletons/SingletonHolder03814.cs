using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder03814
    {
        internal static DBObjectCollection CreateRegions(DBObjectCollection curves) => Region.CreateFromCurves(curves);
    }
}
