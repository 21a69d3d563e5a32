using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelPlacementChecker
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.LabelsToBePlaced;
    }
}
