using Teigha.Geometry;
using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionLineFirstPointReader
    {
        internal static Point3d GetPolylineFirstPoint(XSECLINE line) => line.sp;
    }
}
