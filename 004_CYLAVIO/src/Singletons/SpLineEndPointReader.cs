using CYLAVIO.Models.Cadaster;
using Teigha.Geometry;

namespace Singletons
{
    internal static class SpLineEndPointReader
    {
        internal static Point3d GetEndPoint(SP_Line line) => line.EndPoint;
    }
}
