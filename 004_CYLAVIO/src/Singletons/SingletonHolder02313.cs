using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder02313
    {
        internal static Point3d GetEndPoint(XSECLINE line) => line.ep;
    }
}
