using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class Marlin
    {
        internal static XSection CreateXSection() => new XSection();
    }
}
