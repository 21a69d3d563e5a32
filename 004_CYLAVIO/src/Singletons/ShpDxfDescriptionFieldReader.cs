using CYLAVIO.ViewModels.Import_VMs;
using CYLAVIO.Helpers;
using CYLAVIO.Models;
using CYLAVIO.Models.ArcShapeFile;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShpDxfDescriptionFieldReader
    {
        internal static string Get(Import_SHP_VM viewModel) => viewModel.selectedDxfDescriptionField;
    }
}
