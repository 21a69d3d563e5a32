using CYLAVIO.Models;
using CYLAVIO.Views.OnlineMap_Views;

namespace Singletons
{
    internal static class OsmDataViewFactory
    {
        internal static OSM_Data_View CreateOsmDataView(double minLat, double minLon, double maxLat, double maxLon, Projection projection, UnitLANNODEX unit) => new OSM_Data_View(minLat, minLon, maxLat, maxLon, projection, unit);
    }
}
