using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class StaticHolder0134
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.left;
    }
}
