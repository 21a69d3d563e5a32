using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class LongProfilePointsGetter
    {
        internal static Point3dCollection GetPoints(LPROFILE profile) => profile.toPoint3DCollection();
    }
}
