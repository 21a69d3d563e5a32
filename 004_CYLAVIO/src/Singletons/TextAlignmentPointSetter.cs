using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class TextAlignmentPointSetter
    {
        internal static void SetAlignmentPoint(DBText text, Point3d point) => text.AlignmentPoint = point;
        internal static void SetPosition(DBText text, Point3d point) => text.AlignmentPoint = point;
        internal static void SetRotation(DBText text, Point3d point) => text.AlignmentPoint = point;
    }
}
