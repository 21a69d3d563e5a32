using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionDesignElevationSetter
    {
        internal static void SetDesignElevation(XSection section, double value) => section.designC = value;
    }
}
