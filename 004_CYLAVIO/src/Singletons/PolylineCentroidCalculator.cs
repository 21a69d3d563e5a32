using CYLAVIO.Helpers;
using CYLAVIO.Models.Cadaster;
using CYLAVIO.Models;
using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class PolylineCentroidCalculator
    {
        internal static Point3d GetCentroid(Centroid centroid, Polyline polyline) => centroid.GetCentroid(polyline);
    }
}
