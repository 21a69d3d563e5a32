using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionFactory
    {
        internal static XSection CreateSection(double station) => new XSection(station);
    }
}
