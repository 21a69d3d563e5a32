using System.Collections.Generic;
using CYLAVIO.Models.Carto;
using CYLAVIO.Settings;
using CYLAVIO.ViewModels.Cartography_VMs;

namespace Singletons
{
    internal static class CartoSheetListFactory
    {
        internal static List<CartoSheet> CreateSheetList() => new List<CartoSheet>();
    }
}
