using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SheetViewportHeightGetter
    {
        internal static double GetHeight(LabelSettings settings) => settings.vpHeight;
    }
}
