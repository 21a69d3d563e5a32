using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class SingletonHolder0378
    {
        internal static int GetSheetNumber(CartoSheet sheet) => sheet.SheetNumber;
    }
}
