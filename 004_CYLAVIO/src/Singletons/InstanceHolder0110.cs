using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class InstanceHolder0110
    {
        internal static double GetTextHeight(RulerOptions options) => options.TextHeight;
    }
}
