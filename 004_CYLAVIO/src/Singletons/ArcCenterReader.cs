using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ArcCenterReader
    {
        internal static Point3d GetCenter(Arc arc) => arc.Center;
    }
}
