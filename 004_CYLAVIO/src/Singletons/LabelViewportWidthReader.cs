using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelViewportWidthReader
    {
        internal static double GetWidth(LabelSettings settings) => settings.vpWidth;
    }
}
