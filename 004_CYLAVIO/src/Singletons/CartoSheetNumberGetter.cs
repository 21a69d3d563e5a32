using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class CartoSheetNumberGetter
    {
        internal static int GetSheetNumber(CartoSheet sheet) => sheet.SheetNumber;
    }
}
