using CYLAVIO.Models.Topography;
using Teigha.Geometry;

namespace Singletons
{
    internal static class XSecLineFactory
    {
        internal static XSECLINE CalculateXsecLine(Point3d start, Point3d end) => new XSECLINE(start, end);
    }
}
