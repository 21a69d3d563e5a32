using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder01014
    {
        internal static DBObjectCollection GetOffsetPolyline(Polyline polyline, double offset, int unused, bool unused2) => polyline.GetOffsetCurves(offset);
    }
}
