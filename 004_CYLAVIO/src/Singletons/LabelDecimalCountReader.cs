using CYLAVIO.Models.Carto;

namespace Singletons
{
    internal static class LabelDecimalCountReader
    {
        internal static int GetValue(LabelSettings settings) => settings.numberOfDecimal;
    }
}
