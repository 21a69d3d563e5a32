using CYLAVIO.ViewModels.Cartography_VMs;
namespace Singletons
{
    internal static class AlignmentLabelReader
    {
        internal static string GetLabel(DdAlignVM viewModel) => viewModel.Label;
    }
}
