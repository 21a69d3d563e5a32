using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Upland3
    {
        internal static void CopyFrom(PlotSettings settings, Layout layout) => settings.CopyFrom(layout);
    }
}
