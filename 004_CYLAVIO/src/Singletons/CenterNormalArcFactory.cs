using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CenterNormalArcFactory
    {
        internal static Arc CreateArc(Point3d center, Vector3d normal, double radius, double startAngle, double endAngle) => new Arc(center, normal, radius, startAngle, endAngle);
    }
}
