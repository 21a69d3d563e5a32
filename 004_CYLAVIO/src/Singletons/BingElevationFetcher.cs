using System.Collections.Generic;
using CYLAVIO.Helpers;
using CYLAVIO.Models.Geodetic;

namespace Singletons
{
    internal static class BingElevationFetcher
    {
        internal static System.Threading.Tasks.Task<List<double>> GetHeightsAsync(List<LatLon> points) => Bing_Helper.getBingElevation(points);
    }
}
