using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class MeshPart
    {
        internal static double GetLongitudeSpacing(LabelSettings settings) => settings.xInterval;
    }
}
