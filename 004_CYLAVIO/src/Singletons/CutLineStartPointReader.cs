using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class CutLineStartPointReader
    {
        internal static Point3d GetStartPoint(CutLine line) => line.StartPoint;
    }
}
