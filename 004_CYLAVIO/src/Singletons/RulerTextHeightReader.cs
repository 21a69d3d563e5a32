using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class RulerTextHeightReader
    {
        internal static double GetTextHeight(RulerOptions options) => options.TextHeight;
    }
}
