using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class InstanceHolder01212
    {
        internal static double GetTextHeight(LabelSettings settings) => settings.textHeight;
    }
}
