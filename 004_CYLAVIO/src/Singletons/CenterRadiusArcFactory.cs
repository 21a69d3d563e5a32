using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CenterRadiusArcFactory
    {
        internal static Arc CreateArc(Point3d center, double radius, double startAngle, double endAngle) => new Arc(center, radius, startAngle, endAngle);
    }
}
