using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class BasePointLineJigger
    {
        internal static Line GetLine(Point3d basePoint) => CYLAVIO.JIGS.LineJigger.Jig(basePoint);
    }
}
