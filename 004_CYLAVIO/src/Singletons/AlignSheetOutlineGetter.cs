using Teigha.Geometry;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class AlignSheetOutlineGetter
    {
        internal static Point3dCollection GetOutline(CartoAlignSheet sheet) => sheet.basePolyline;
    }
}
