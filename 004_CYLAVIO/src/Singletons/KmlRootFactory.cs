using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlRootFactory
    {
        internal static Kml CreateKml() => new Kml();
    }
}
