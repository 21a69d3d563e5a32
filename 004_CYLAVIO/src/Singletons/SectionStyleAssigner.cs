using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionStyleAssigner
    {
        internal static void ApplyStyle(XSection section, ProfileStyle style) => section.style = style;
        internal static void DrawSectionProfile(XSection section, ProfileStyle style) => section.style = style;
        internal static void Invoke(XSection section, ProfileStyle style) => section.style = style;
        internal static void c1a8c568b5b03345b26cc839fbae76844(XSection section, ProfileStyle style) => section.style = style;
    }
}
