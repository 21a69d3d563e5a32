using SharpKml.Dom;

namespace Singletons
{
    internal static class KmlDocumentFactory
    {
        internal static Document CreateDocument() => new Document();
    }
}
