using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class PlotSettingsFactory
    {
        internal static PlotSettings Create(bool modelType) => new PlotSettings(modelType);
    }
}
