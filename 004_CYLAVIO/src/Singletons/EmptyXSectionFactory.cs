using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class EmptyXSectionFactory
    {
        internal static XSection CreateXSection() => new XSection();
    }
}
