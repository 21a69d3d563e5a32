using Teigha.Geometry;
using CYLAVIO.Models.Cadaster;

namespace Singletons
{
    internal static class CutLineEndPointReader
    {
        internal static Point3d GetEndPoint(CutLine line) => line.EndPoint;
    }
}
