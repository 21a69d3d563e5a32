using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionFromLineFactory
    {
        internal static XSection InitializeXsecData(XSECLINE line) => new XSection(line);
    }
}
