using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class TextAlignmentPointSetter
    {
        internal static void SetAlignmentPoint(DBText text, Point3d point) => text.AlignmentPoint = point;
    }
}
