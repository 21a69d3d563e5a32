using CYLAVIO.ViewModels.PG_VMs;
using LanlaZa.ApplicationServices;

namespace Singletons
{
    internal static class PgmViewModelFactory
    {
        internal static PGM_VM CreateViewModel(DocumentCollection documents) => new PGM_VM(documents);
    }
}
