using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionStyleAssigner
    {
        internal static void ApplyStyle(XSection section, ProfileStyle style) => section.style = style;
        internal static void SetStyle(XSection section, ProfileStyle style) => section.style = style;
        internal static void Invoke(XSection section, ProfileStyle style) => section.style = style;
    }
}
