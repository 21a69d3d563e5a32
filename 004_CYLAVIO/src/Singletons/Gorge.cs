using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Gorge
    {
        internal static double GetLatitudeSpacing(LabelSettings settings) => settings.yInterval;
    }
}
