using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
    internal static class TriFaceCentroidGetter
    {
        internal static Point3d GetCentroid(TriFace face) => face.Centroid;
    }
}
