using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Sentinel024
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.LabelsToBePlaced;
    }
}
