using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SheetLeftLabelChecker
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.left;
    }
}
