using CYLAVIO.ViewModels.Import_VMs;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.Models.Carto;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpLongLatFlagReader
    {
        // the file's coordinates are longitude and latitude
        internal static bool Invoke(Import_SHP_VM viewModel) => viewModel.IsLongOrLat;
    }
}
