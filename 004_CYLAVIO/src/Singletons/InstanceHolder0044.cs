using SharpKml.Dom;

namespace Singletons
{
    internal static class InstanceHolder0044
    {
        internal static Style CreateStyle() => new Style();
    }
}
