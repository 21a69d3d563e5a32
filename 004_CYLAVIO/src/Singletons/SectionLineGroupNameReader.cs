using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionLineGroupNameReader
    {
        internal static string GetName(XSECLINE line) => line.groupName;
        internal static string Invoke(XSECLINE line) => line.groupName;
        internal static string c1a8c568b5b03345b26cc839fbae76844(XSECLINE line) => line.groupName;
    }
}
