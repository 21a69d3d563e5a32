using LanlaZa.ApplicationServices;
using CYLAVIO.ViewModels.PG_VMs;

namespace Singletons
{
    internal static class PgmViewModelDocumentSetter
    {
        internal static void AttachDocument(PGM_VM viewModel, Document document) => viewModel.Document = document;
    }
}
