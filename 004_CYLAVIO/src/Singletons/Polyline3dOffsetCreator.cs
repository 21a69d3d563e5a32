using CYLAVIO.Helpers;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Polyline3dOffsetCreator
    {
        internal static void OffsetPolyline(Polyline3d polyline, double offset) => Poly3dOffsetHelper.CreateOffsetOf3dPolyline(polyline, offset);
    }
}
