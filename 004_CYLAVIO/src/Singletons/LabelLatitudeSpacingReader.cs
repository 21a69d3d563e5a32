using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelLatitudeSpacingReader
    {
        internal static double GetLatitudeSpacing(LabelSettings settings) => settings.yInterval;
    }
}
