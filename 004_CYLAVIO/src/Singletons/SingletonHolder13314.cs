using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder13314
    {
        internal static void OffsetPolyline(Polyline3d polyline, double offset) => Poly3dOffsetHelper.CreateOffsetOf3dPolyline(polyline, offset);
    }
}
