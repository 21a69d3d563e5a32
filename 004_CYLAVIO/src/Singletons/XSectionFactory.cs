using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionFactory
    {
        internal static XSection CreateSection(double station) => new XSection(station);
        internal static XSection cb2603c5fecef6b8f9effeb25ba4bab3c(double station) => new XSection(station);
    }
}
