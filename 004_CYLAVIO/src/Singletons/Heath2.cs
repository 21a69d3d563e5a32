using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Heath2
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.bottom;
    }
}
