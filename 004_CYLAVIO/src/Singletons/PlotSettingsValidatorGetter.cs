using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotSettingsValidatorGetter
    {
        internal static PlotSettingsValidator GetValidator() => PlotSettingsValidator.Current;
    }
}
