using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class StaticHolder0034
    {
        internal static Point3d GetBasePoint(Line line) => line.StartPoint;
    }
}
