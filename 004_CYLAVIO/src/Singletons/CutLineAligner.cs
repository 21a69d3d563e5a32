using CYLAVIO.Models.Cadaster;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CutLineAligner
    {
        internal static void Align(CutLine cutLine, Point3d source, Point3d destination) => cutLine.Move(source, destination);
    }
}
