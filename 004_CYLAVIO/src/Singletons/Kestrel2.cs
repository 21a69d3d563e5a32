using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class Kestrel2
    {
        internal static void SetXScale(TextStyleTableRecord record, double xScale) => record.XScale = xScale;
    }
}
