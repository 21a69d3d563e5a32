using CYLAVIO;

namespace Singletons
{
    internal static class TinManagerViewModelGetter
    {
        // the TIN manager's view model, refreshed after surfaces change
        internal static CYLAVIO.ViewModels.Topography_VMs.TinManager_VM Get() => EntryPoint.tmVM;
        internal static CYLAVIO.ViewModels.Topography_VMs.TinManager_VM GetCurrent() => EntryPoint.tmVM;
    }
}
