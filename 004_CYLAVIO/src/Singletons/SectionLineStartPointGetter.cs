using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SectionLineStartPointGetter
    {
        internal static Point3d GetStartPoint(XSECLINE line) => line.sp;
    }
}
