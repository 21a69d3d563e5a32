using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlStyleFactory
    {
        internal static Style CreateStyle() => new Style();
    }
}
