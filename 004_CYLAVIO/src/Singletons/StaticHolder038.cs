using Teigha.Geometry;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class StaticHolder038
    {
        internal static Point3dCollection GetPoints(CartoSheet sheet) => sheet.basePolyline;
    }
}
