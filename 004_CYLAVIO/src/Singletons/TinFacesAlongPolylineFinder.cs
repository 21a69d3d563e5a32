using Teigha.DatabaseServices;
using CYLAVIO.Helpers;

namespace Singletons
{
    internal static class TinFacesAlongPolylineFinder
    {
        internal static ObjectIdCollection GetFaceIdsAlongPolyline(Polyline polyline, string tinGuid) => TinMetadataHelper.getFacesAlongPolylineIDs(polyline, tinGuid);
        internal static ObjectIdCollection GetCrossingIds(Polyline polyline, string tinGuid) => TinMetadataHelper.getFacesAlongPolylineIDs(polyline, tinGuid);
    }
}
