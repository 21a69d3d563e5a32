using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class GridRightLabelFlagReader
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.right;
    }
}
