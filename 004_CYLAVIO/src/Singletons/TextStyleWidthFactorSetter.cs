using Teigha.DatabaseServices;

namespace Singletons
{
    internal static class TextStyleWidthFactorSetter
    {
        internal static void SetXScale(TextStyleTableRecord record, double xScale) => record.XScale = xScale;
    }
}
