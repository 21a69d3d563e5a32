using Teigha.Geometry;
using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class AlignSheetCenterReader
    {
        internal static Point3d GetCenter(CartoAlignSheet sheet) => sheet.center;
    }
}
