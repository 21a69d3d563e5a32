using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class GridLabelTextHeightReader
    {
        internal static double GetTextHeight(LabelSettings settings) => settings.textHeight;
    }
}
