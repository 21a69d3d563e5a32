using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionLineGroupNameReader
    {
        internal static string GetName(XSECLINE line) => line.groupName;
        internal static string Invoke(XSECLINE line) => line.groupName;
    }
}
