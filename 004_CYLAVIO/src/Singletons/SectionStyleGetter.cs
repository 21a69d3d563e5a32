using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionStyleGetter
    {
        internal static ProfileStyle GetStyle(XSection section) => section.style;
    }
}
