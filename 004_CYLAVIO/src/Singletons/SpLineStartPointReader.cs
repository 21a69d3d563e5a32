using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class SpLineStartPointReader
    {
        internal static Point3d GetStartPoint(SP_Line line) => line.StartPoint;
    }
}
