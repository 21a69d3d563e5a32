using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SheetGridLinesFlagReader
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.DrawGridLines;
    }
}
