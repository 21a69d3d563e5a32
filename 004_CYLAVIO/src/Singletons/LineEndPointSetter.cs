using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class LineEndPointSetter
    {
        internal static void SetEndPoint(Line line, Point3d point) => line.EndPoint = point;
    }
}
