using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Sentinel91
    {
        internal static XSection InitializeXsecData(XSECLINE line) => new XSection(line);
    }
}
