using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Sentinel844
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.top;
    }
}
