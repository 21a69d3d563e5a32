using SharpKml.Dom;

namespace Singletons
{
    internal static class Sentinel614
    {
        internal static Kml CreateKml() => new Kml();
    }
}
