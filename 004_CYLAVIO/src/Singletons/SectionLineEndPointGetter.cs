using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SectionLineEndPointGetter
    {
        internal static Point3d GetEndPoint(XSECLINE line) => line.ep;
    }
}
