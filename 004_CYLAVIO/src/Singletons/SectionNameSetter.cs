using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionNameSetter
    {
        internal static void Invoke(XSection section, string name) => section.name = name;
        internal static void SetSectionName(XSection section, string name) => section.name = name;
        internal static void SetTitle(XSection section, string name) => section.name = name;
    }
}
