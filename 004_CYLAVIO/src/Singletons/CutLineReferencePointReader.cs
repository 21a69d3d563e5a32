using CYLAVIO.Models.Cadaster;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CutLineReferencePointReader
    {
        internal static Point3d GetReferencePoint(CutLine cutLine) => cutLine.EndPoint;
    }
}
