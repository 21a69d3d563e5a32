using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class DbTextPositionSetter
    {
        internal static void Invoke(DBText text, Point3d point) => text.Position = point;
        internal static void Place(DBText text, Point3d point) => text.Position = point;
        internal static void PlaceText(DBText text, Point3d point) => text.Position = point;
        internal static void SetPosition(DBText text, Point3d point) => text.Position = point;
    }
}
