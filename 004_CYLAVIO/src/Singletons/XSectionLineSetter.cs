using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionLineSetter
    {
        internal static void SetSectionLine(XSection section, XSECLINE line) => section.xline = line;
    }
}
