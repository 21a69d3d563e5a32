using CYLAVIO.Extensions;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class RegionPolylineConverter
    {
        internal static Polyline RegionToPolyline(Region region) => region.toPolyline(false);
        internal static Polyline ToPolyline(Region region) => region.toPolyline(false);
    }
}
