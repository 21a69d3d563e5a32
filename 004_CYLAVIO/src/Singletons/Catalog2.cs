using Teigha.DatabaseServices;
using Teigha.Geometry;

namespace Singletons
{
    internal static class Catalog2
    {
        internal static void Invoke(DBText text, Point3d point) => text.Position = point;
        internal static void Place(DBText text, Point3d point) => text.Position = point;
        internal static void PlaceText(DBText text, Point3d point) => text.Position = point;
        internal static void SetAlignmentPoint(DBText text, Point3d point) => text.Position = point;
        internal static void SetPosition(DBText text, Point3d point) => text.Position = point;
        internal static void c1a8c568b5b03345b26cc839fbae76844(DBText text, Point3d point) => text.Position = point;
    }
}
