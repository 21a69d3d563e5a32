using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class CrossSectionNameReader
    {
        internal static string Get(XSection section) => section.name;
        internal static string GetTitle(XSection section) => section.name;
    }
}
