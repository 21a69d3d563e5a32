using CYLAVIO.ViewModels.Import_VMs;
using CYLAVIO.Models.SHP;

namespace Singletons
{
    internal static class ShapeImportLabelPositionGetter
    {
        // where the labels go along the line ("Center", ...)
        internal static string GetLabelMode(Import_SHP_VM viewModel) => viewModel.LabelPosition;
    }
}
