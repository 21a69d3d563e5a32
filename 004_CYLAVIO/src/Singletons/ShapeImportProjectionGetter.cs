using CYLAVIO.Models;
using CYLAVIO.ViewModels.Import_VMs;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.Models.Carto;
using CYLAVIO.Models.Geodetic;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapeImportProjectionGetter
    {
        // the projection of the shape file's coordinates
        internal static Projection Invoke(Import_SHP_VM viewModel) => viewModel.Projection;
    }
}
