using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionVerticalScaleSetter
    {
        internal static void SetVerticalScale(XSection section, double scale) => section.VertexX = scale;
    }
}
