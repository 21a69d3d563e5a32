using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cartography_VMs;
using Teigha.Geometry;

namespace Singletons
{
    internal static class CartoSheetCenterGetter
    {
        internal static Point3d GetValue(CartoSheet sheet) => sheet.Center;
    }
}
