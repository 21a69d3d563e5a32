using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TextStyleSizeSetter
    {
        internal static void SetTextSize(TextStyleTableRecord record, double size) => record.TextSize = size;
    }
}
