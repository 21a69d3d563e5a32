using CYLAVIO.Models.Topography;

namespace Singletons
{
    internal static class SingletonHolder0917
    {
        internal static ProfileStyle GetTarget(XSection section) => section.style;
    }
}
