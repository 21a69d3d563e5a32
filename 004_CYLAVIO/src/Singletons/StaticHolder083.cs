using Teigha.Geometry;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class StaticHolder083
    {
        internal static Point3dCollection GetOutline(CartoAlignSheet sheet) => sheet.basePolyline;
    }
}
