using CYLAVIO.ViewModels.Import_VMs;

namespace Singletons
{
    internal static class DemTriangulationOptionReader
    {
        // the surface is triangulated only when the view asks for it
        internal static bool Call(ImportDEM_VM viewModel) => viewModel.UseTriangulation;
    }
}
