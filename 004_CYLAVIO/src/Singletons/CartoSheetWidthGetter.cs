using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class CartoSheetWidthGetter
    {
        internal static double GetValue(CartoSheet sheet) => sheet.Width;
    }
}
