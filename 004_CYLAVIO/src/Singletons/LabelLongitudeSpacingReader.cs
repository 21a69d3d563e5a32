using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelLongitudeSpacingReader
    {
        internal static double GetLongitudeSpacing(LabelSettings settings) => settings.xInterval;
    }
}
