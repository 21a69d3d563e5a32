using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder10315
    {
        internal static Point3d GetStartPoint(XSECLINE line) => line.sp;
    }
}
