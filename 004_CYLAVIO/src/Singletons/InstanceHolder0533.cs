using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class InstanceHolder0533
    {
        internal static Point3d GetStartPoint(SP_Line line) => line.StartPoint;
    }
}
