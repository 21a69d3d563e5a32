using CYLAVIO.Models.SHP;
using Teigha.Geometry;

namespace Singletons
{
    internal static class ShpPolylineConverter
    {
        internal static Point3dCollection Invoke(shpPolyLine polyline) => polyline.vertices;
    }
}
