using System.Collections.Generic;
using CYLAVIO.Extensions;
using CYLAVIO.Models.Geodetic;
using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PolylineIntervalSampler
    {
        internal static List<projXY> GetVertices(Polyline polyline, double interval) => polyline.getProjXYAtInterval(interval);
    }
}
