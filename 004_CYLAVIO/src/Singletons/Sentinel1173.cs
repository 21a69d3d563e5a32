using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class Sentinel1173
    {
        internal static int GetValue(LabelSettings settings) => settings.numberOfDecimal;
    }
}
