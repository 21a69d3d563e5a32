using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class StateHolder084
    {
        internal static Point3dCollection GetPoints(LPROFILE profile) => profile.toPoint3DCollection();
    }
}
