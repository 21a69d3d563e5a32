using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class GridBottomLabelFlagReader
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.bottom;
    }
}
