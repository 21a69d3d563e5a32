using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class Sentinel1146
    {
        internal static Point3d GetStartPoint(CutLine line) => line.StartPoint;
    }
}
