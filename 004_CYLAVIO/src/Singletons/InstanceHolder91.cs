using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class InstanceHolder91
    {
        internal static PlotSettingsValidator GetValidator() => PlotSettingsValidator.Current;
    }
}
