using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Holder0325
    {
        internal static XSection CreateSection(double station) => new XSection(station);
    }
}
