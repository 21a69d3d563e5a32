using CYLAVIO.ViewModels.PG_VMs;
using CYLAVIO.Views.PG_Views;

namespace Singletons
{
    internal static class PgmViewFactory
    {
        internal static PGM_View CreateView(PGM_VM viewModel) => new PGM_View(viewModel);
    }
}
