using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Sentinel973
    {
        internal static double GetWidth(LabelSettings settings) => settings.vpWidth;
    }
}
