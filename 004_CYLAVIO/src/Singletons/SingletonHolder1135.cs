using Teigha.Geometry;

namespace Singletons
{
    internal static class SingletonHolder1135
    {
        internal static CYLAVIO.JIGS.LineJig123 CreateLineJig(Point3d basePoint) => new CYLAVIO.JIGS.LineJig123(basePoint);
    }
}
