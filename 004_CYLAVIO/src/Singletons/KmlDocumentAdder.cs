using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlDocumentAdder
    {
        internal static void SetFeature(Kml kml, Document document) => kml.Feature = document;
    }
}
