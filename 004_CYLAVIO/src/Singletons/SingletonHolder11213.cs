using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder11213
    {
        internal static void SetSectionLine(XSection section, XSECLINE line) => section.xline = line;
    }
}
