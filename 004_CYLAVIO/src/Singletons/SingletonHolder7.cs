using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class SingletonHolder7
    {
        internal static double GetHeight(LabelSettings settings) => settings.vpHeight;
    }
}
