using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class SingletonHolder12211
    {
        internal static PlotSettings Create(bool modelType) => new PlotSettings(modelType);
    }
}
