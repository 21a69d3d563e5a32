using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class XSectionChainageReader
    {
        internal static double Invoke(XSection section) => section.Offset;
    }
}
