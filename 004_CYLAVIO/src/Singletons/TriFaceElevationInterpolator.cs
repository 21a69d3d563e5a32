using CYLAVIO.Extensions;
using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
    internal static class TriFaceElevationInterpolator
    {
        internal static double GetElevation(TriFace face, Point2d location) => face.getZ(location);
        internal static double GetElevationAt(TriFace face, Point2d location) => face.getZ(location);
        internal static double InterpolateZ(TriFace face, Point2d location) => face.getZ(location);
    }
}
