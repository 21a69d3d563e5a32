using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionHorizontalScaleSetter
    {
        // the horizontal scale of the section drawing
        internal static void SetHorizontalScale(XSection section, double scale) => section.HorizontalX = scale;
        internal static void SetSourceScale(XSection section, double scale) => section.HorizontalX = scale;
    }
}
