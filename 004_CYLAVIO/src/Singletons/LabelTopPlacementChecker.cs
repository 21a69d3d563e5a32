using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelTopPlacementChecker
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.top;
    }
}
