using Teigha.Geometry;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class CartoSheetOutlineGetter
    {
        internal static Point3dCollection GetPoints(CartoSheet sheet) => sheet.basePolyline;
    }
}
