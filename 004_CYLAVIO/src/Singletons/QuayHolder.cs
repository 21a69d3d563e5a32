using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class QuayHolder
    {
        internal static void SetTextSize(TextStyleTableRecord record, double size) => record.TextSize = size;
    }
}
