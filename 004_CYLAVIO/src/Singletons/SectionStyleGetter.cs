using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SectionStyleGetter
    {
        internal static ProfileStyle GetTarget(XSection section) => section.style;
    }
}
