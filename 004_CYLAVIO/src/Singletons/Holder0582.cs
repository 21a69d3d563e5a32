using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Holder0582
    {
        internal static bool IsEnabled(LabelSettings settings) => settings.DrawGridLines;
    }
}
