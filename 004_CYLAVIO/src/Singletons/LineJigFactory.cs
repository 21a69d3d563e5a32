using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class LineJigFactory
    {
        internal static CYLAVIO.JIGS.LineJigger CreateLineJig(Point3d basePoint) => new CYLAVIO.JIGS.LineJigger(new Line(basePoint, basePoint));
    }
}
